using System.Linq;
using System.Collections.Generic;
using Tms.Sdk.Download.Tags;

namespace Talvobex.Core.Transaction.Operations
{
    /// <summary>
    /// Table Load Collection...
    /// </summary> 
    internal class TableLoadCollection
    {
        /// <summary>
        ///  Lista de aids...
        /// </summary>
        public List<Aid> _aids { get; set; }

        /// <summary>
        /// Lista de capks...
        /// </summary>
        public List<Capk> _capk { get; set; }

        /// <summary>
        ///  Dicionario de dados...
        /// </summary>
        public IDictionary<string, int> keyValuePairs { get; set; }

        /// <summary>
        ///  Contrutor da collection de aids e capks...
        /// </summary>
        /// <param name="aids"></param>
        /// <param name="capks"></param>
        public TableLoadCollection(List<Aid> aids, List<Capk> capks)
        {
            _aids = aids;
            _capk = capks;
            // The map is built once; later changes to _aids are not reflected in keyValuePairs.
            CreateKeyValuePairs(); 
        }

        /// <summary>
        ///  Criar a chave do aid...
        /// </summary> 
        private void CreateKeyValuePairs()
        {
            // ToDictionary throws on a repeated ApplicationIdIndex, so each AID index must be
            // unique in the download. No AIDs (the pinpad already had its tables) gives no map.
            keyValuePairs = _aids?.ToDictionary(key => key.ApplicationIdIndex, value => value.TefBrandId);
        }
    }
}
