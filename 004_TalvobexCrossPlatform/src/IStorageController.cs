namespace Talvobex.CrossPlatform
{
    /// <summary>
    /// File access abstracted per platform; callers own and dispose the streams returned.
    /// </summary>
    public interface IStorageController
    {
        /// <summary>
        /// Cria um arquivo no dispositivo
        /// </summary>
        /// <param name="Path">Caminho do arquivo</param>
        /// <param name="Append">Caso verdadeiro, todo o texto inserido sera colocado ao final do arquivo</param>
        /// <returns>Instancia do arquivo criado</returns>
        System.IO.Stream CreateFile(string Path, bool Append = true);

        /// <summary>
        /// Abre um arquivo de literacao e escrita
        /// </summary>
        /// <param name="Path">Caminho do arquivo</param>
        /// <returns>Instancia do arquivo</returns>
        System.IO.Stream OpenFile(string Path);

        /// <summary>
        /// Verifica se o arquivo existe
        /// </summary>
        /// <param name="Path"></param>
        /// <returns>Caso verdadeiro, arquivo existe. Caso Falso, o arquivo não existe no caminho</returns>
        bool FileExist(string Path);
    }
}
