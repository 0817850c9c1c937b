// Stand-in for the pinpad maker's library: the facade over one pinpad connection and its parts
// (communication, display, keyboard, printer, transactions, EMV tables). Each part works on the
// simulated device of the connection's name (Device.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Pinpad.Sdk.Commands;
using Pinpad.Sdk.Exceptions;
using Pinpad.Sdk.Model;
using Pinpad.Sdk.Model.Exceptions;
using Pinpad.Sdk.PinpadProperties.Refactor.Property;
using Talvobex.CrossPlatform;

namespace Pinpad.Sdk
{
    public interface IPinpadFacade
    {
        PinpadCommunication Communication { get; }
        PinpadDisplay Display { get; }
        IPinpadInfos Infos { get; }
        PinpadKeyboard Keyboard { get; }
        PinpadPrinter Printer { get; }
        PinpadTransaction TransactionService { get; }
    }

    public class PinpadFacade : IPinpadFacade
    {
        public PinpadFacade(IPinpadConnection connection)
        {
            Communication = new PinpadCommunication(connection);
            Display = new PinpadDisplay(Communication);
            Infos = new PinpadInfos(Communication);
            Keyboard = new PinpadKeyboard(Communication);
            Printer = new PinpadPrinter(Communication);
            TransactionService = new PinpadTransaction(Communication);
            UpdateService = new PinpadUpdateService();
        }

        public PinpadCommunication Communication { get; }
        public PinpadDisplay Display { get; }
        public IPinpadInfos Infos { get; }
        public PinpadKeyboard Keyboard { get; }
        public PinpadPrinter Printer { get; }
        public PinpadTransaction TransactionService { get; }
        public IPinpadUpdateService UpdateService { get; }
    }

    public class PinpadCommunication
    {
        public PinpadCommunication(IPinpadConnection connection) { Connection = connection; }

        public IPinpadConnection Connection { get; }
        public string ConnectionName => Connection.ConnectionName;
        internal Device Device => Device.For(Connection.ConnectionName);

        /// <summary>Opens the connection if it is closed and says whether the pinpad answers.</summary>
        public bool OpenPinpadConnection()
        {
            if (!Connection.IsOpen)
                Connection.Open();
            return Connection.IsOpen;
        }

        public bool ClosePinpadConnection(string message)
        {
            if (!Connection.IsOpen)
                return false;
            if (!string.IsNullOrEmpty(message))
                Device.Show(message);
            Connection.Close();
            return true;
        }

        /// <summary>
        /// Only reports whether the connection is open and sends nothing, unlike the real
        /// Pinpad.Sdk, which sends a cancel to the pinpad.
        /// </summary>
        public bool CancelRequest() => Connection.IsOpen;

        /// <summary>
        /// Only checks that the connection is open; the real Pinpad.Sdk exchanges a command with
        /// the pinpad to see that it answers.
        /// </summary>
        public bool Ping() => Connection.IsOpen;

        internal void EnsureOpen()
        {
            if (!Connection.IsOpen)
                throw new PinpadDisconnectedException(Connection.ConnectionName);
        }
    }

    public class PinpadDisplay
    {
        private const int Width = 16;
        private readonly PinpadCommunication communication;

        internal PinpadDisplay(PinpadCommunication communication) { this.communication = communication; }

        private static string Pad(string line, DisplayPaddingType padding)
        {
            line = (line ?? "").Length > Width ? line.Substring(0, Width) : line ?? "";
            switch (padding)
            {
                case DisplayPaddingType.Right: return line.PadLeft(Width);
                case DisplayPaddingType.Center: return line.PadLeft((Width + line.Length) / 2).PadRight(Width);
                default: return line.PadRight(Width);
            }
        }

        public bool ShowMessage(string line1, string line2 = null, DisplayPaddingType padding = DisplayPaddingType.Left)
        {
            if (!communication.Connection.IsOpen)
                return false;
            Device.Show($"|{Pad(line1, padding)}|");
            Device.Show($"|{Pad(line2, padding)}|");
            return true;
        }

        public bool ShowMessageWithTimer(string line1, string line2 = null) => ShowMessage(line1, line2);

        public bool ShowMultilineMessage(string text)
        {
            if (!communication.Connection.IsOpen)
                return false;
            foreach (var line in (text ?? "").Split('\n'))
                Device.Show(line.TrimEnd('\r'));
            return true;
        }

        public bool ShowMultilineMessageWithTimer(string line1, string line2, string line3) =>
            ShowMultilineMessage(string.Join("\n", line1, line2, line3));

        /// <summary>The 1-based item the customer chooses; 0 when cancelled.</summary>
        public int ShowSelectionMenu(string header, int attempts, params string[] items)
        {
            communication.EnsureOpen();
            Device.Show(header ?? "");
            for (int i = 0; i < items.Length; i++)
                Device.Show($"{i + 1}. {items[i]}");
            for (int attempt = 1; ; attempt++)
            {
                // The choice comes from the customer file instead of keys pressed on a pinpad, so
                // an invalid MenuItem repeats on every attempt until the file changes or the
                // attempts run out.
                var chosen = Customer.Read().MenuItem ?? 0;
                if (chosen >= 0 && chosen <= items.Length)
                    return chosen;
                Device.Show("OPCAO INVALIDA");
                if (attempts <= 0)
                    return 0;
                if (attempt >= attempts)
                    throw new PinpadAttemptsLimitException();
            }
        }

        public bool SendQrCodeAndShowImage(string image, FileType fileType)
        {
            communication.EnsureOpen();
            byte[] bytes;
            try { bytes = Convert.FromBase64String(image ?? ""); }
            catch (FormatException e) { throw new InvalidBase64Exception(e); }
            if (bytes.Length == 0)
                throw new PinpadFailedOnLoadFileException();
            communication.Device.Image = bytes;
            Device.Show($"[QR code image, {fileType}, {bytes.Length} bytes]");
            return true;
        }

        public bool ExcludeQrCodeImage()
        {
            communication.EnsureOpen();
            if (communication.Device.Image == null)
                throw new ImageNotFoundException();
            communication.Device.Image = null;
            Device.Show("[QR code image removed]");
            return true;
        }
    }

    public class PinpadKeyboard
    {
        private readonly PinpadCommunication communication;

        internal PinpadKeyboard(PinpadCommunication communication)
        {
            this.communication = communication;
            DataPicker = new PinpadDataPicker(communication);
        }

        public PinpadDataPicker DataPicker { get; }

        /// <summary>The key the customer presses; Undefined after a second without one.</summary>
        public PinpadKeyCode GetKey()
        {
            communication.EnsureOpen();
            // Gives the Key named in the customer file, or waits one second and gives Undefined; a
            // real pinpad reports the key the customer actually presses.
            if (Enum.TryParse(Customer.Read().Key, true, out PinpadKeyCode key) && key != PinpadKeyCode.Undefined)
                return key;
            Thread.Sleep(1000);
            return PinpadKeyCode.Undefined;
        }
    }

    public class PinpadDataPicker
    {
        private readonly PinpadCommunication communication;

        internal PinpadDataPicker(PinpadCommunication communication) { this.communication = communication; }

        /// <summary>The option the customer chooses, or null when none is.</summary>
        public string GetValueInOptions(string label, bool circularMenu, params string[] options)
        {
            communication.EnsureOpen();
            Device.Show(label ?? "");
            for (int i = 0; i < options.Length; i++)
                Device.Show($"{i + 1}. {options[i]}");
            var chosen = Customer.Read().MenuItem ?? 0;
            return chosen >= 1 && chosen <= options.Length ? options[chosen - 1] : null;
        }
    }

    public class PinpadPrinter
    {
        private readonly PinpadCommunication communication;
        private readonly List<string> lines = new List<string>();

        internal PinpadPrinter(PinpadCommunication communication) { this.communication = communication; }

        public bool IsSupported => true;

        public PinpadPrinter AddLogo()
        {
            lines.Add("[logo]");
            return this;
        }

        public PinpadPrinter AddSeparator()
        {
            lines.Add(new string('-', 32));
            return this;
        }

        public PinpadPrinter AppendLine(PrinterAlignmentCode alignment, PrinterFontSize fontSize, string format, params object[] args)
        {
            var text = args == null || args.Length == 0 ? format : string.Format(format, args);
            lines.Add(alignment == PrinterAlignmentCode.Right ? text.PadLeft(32)
                : alignment == PrinterAlignmentCode.Center ? text.PadLeft((32 + text.Length) / 2) : text);
            return this;
        }

        public bool Print()
        {
            if (!communication.Connection.IsOpen)
                return false;
            foreach (var line in lines)
                Device.Show($"printer: {line}");
            lines.Clear();
            return true;
        }
    }

    public interface IPinpadInfos
    {
        string Specifications { get; }
        string Model { get; }
        string ManufacturerName { get; }
        string ManufacturerVersion { get; }
        string OperatingSystemVersion { get; }
        string SerialNumber { get; }
    }

    internal sealed class PinpadInfos : IPinpadInfos
    {
        private readonly PinpadCommunication communication;

        public PinpadInfos(PinpadCommunication communication) { this.communication = communication; }

        /// <summary>
        /// These values are fixed in this stub, and the serial number is derived from the
        /// connection name; the real Pinpad.Sdk reads them from the connected pinpad.
        /// </summary>
        public string Specifications => "1.08";
        public string Model => "SIMPAD";
        public string ManufacturerName => "SIMULATED";
        public string ManufacturerVersion => "1.0.0";
        public string OperatingSystemVersion => "1.0";
        public string SerialNumber => communication.Device.SerialNumber;
    }

    public interface IPinpadUpdateService
    {
        Version CurrentApplicationVersion { get; }
        bool Load(string filePath);
        bool Update();
    }

    internal sealed class PinpadUpdateService : IPinpadUpdateService
    {
        private string loaded;

        public Version CurrentApplicationVersion { get; private set; } = new Version(1, 0, 0);

        public bool Load(string filePath)
        {
            loaded = File.Exists(filePath) ? filePath : null;
            return loaded != null;
        }

        /// <summary>
        /// Only prints a line, and CurrentApplicationVersion never changes; the real Pinpad.Sdk
        /// loads the file into the pinpad.
        /// </summary>
        public bool Update()
        {
            if (loaded == null)
                return false;
            Device.Show($"UPDATING FROM {Path.GetFileName(loaded)}");
            return true;
        }
    }

    /// <summary>The EMV tables loaded into the pinpad; entries added are written by UpdatePinpad.</summary>
    public class EmvTable
    {
        private readonly PinpadCommunication communication;

        internal EmvTable(PinpadCommunication communication) { this.communication = communication; }

        public IReadOnlyList<AidTable> AidTable => communication.Device.Aids;

        public string DownloadedTablesHashCode
        {
            get => communication.Device.TablesHashCode;
            set => communication.Device.TablesHashCode = value;
        }

        public string GetEmvTableVersion() => communication.Device.TablesVersion.ToString("0000000000");

        public void AddEntryRange(ICollection<BaseTable> entries)
        {
            lock (communication.Device)
                communication.Device.Staged.AddRange(entries.Where(e => e != null));
        }

        /// <summary>Replaces each kind of table that entries were added for; force rewrites even when nothing was added.</summary>
        public bool UpdatePinpad(bool force = false)
        {
            communication.EnsureOpen();
            var device = communication.Device;
            lock (device)
            {
                if (device.Staged.Count == 0 && !force)
                    return false;
                var aids = device.Staged.OfType<AidTable>().ToList();
                var capks = device.Staged.OfType<CapkTable>().ToList();
                if (aids.Count > 0) { device.Aids.Clear(); device.Aids.AddRange(aids); }
                if (capks.Count > 0) { device.Capks.Clear(); device.Capks.AddRange(capks); }
                device.Staged.Clear();
                device.TablesVersion++;
                Device.Show($"TABLES LOADED: {device.Aids.Count} AID, {device.Capks.Count} CAPK");
                return true;
            }
        }
    }

    public interface IPinpadTransaction
    {
        ResponseStatus LastCommandStatus { get; }

        CardEntry ReadCard(TransactionType transactionType, decimal amount, out TransactionType selectedTransactionType,
            IList<PinpadCardBrand> brands = null, IDictionary<string, int> keyValuePairs = null, bool isFallback = false,
            bool isAlcoholicDrinkShop = false, Action<IBaseResponse> action = null);

        IPin ReadPassword(decimal amount, string pan, CardType cardType, string emvTagMandatory, string emvTagOptional,
            Action<IBaseResponse, string[]> callback = null);
    }

    public class PinpadTransaction : IPinpadTransaction
    {
        private readonly PinpadCommunication communication;
        private CardEntry card;
        private decimal cardAmount;

        public PinpadTransaction(PinpadCommunication communication)
        {
            this.communication = communication;
            EmvTable = new EmvTable(communication);
        }

        public ResponseStatus LastCommandStatus { get; private set; }
        public EmvTable EmvTable { get; }

        private T Fail<T>(ResponseStatus status, string message) where T : class
        {
            LastCommandStatus = status;
            Device.Show(message);
            return null;
        }

        public CardEntry ReadCard(TransactionType transactionType, decimal amount, out TransactionType selectedTransactionType,
            IList<PinpadCardBrand> brands = null, IDictionary<string, int> keyValuePairs = null, bool isFallback = false,
            bool isAlcoholicDrinkShop = false, Action<IBaseResponse> action = null)
        {
            communication.EnsureOpen();
            var device = communication.Device;
            selectedTransactionType = TransactionType.NOT_DEFINED;
            card = null;
            Device.Show($"VALOR: {amount.ToString("0.00", CultureInfo.InvariantCulture)}");
            Device.Show("INSIRA OU PASSE O CARTAO");

            var customer = Customer.Read();
            if (customer.Card?.Pan == null)
            {
                action?.Invoke(new CommandResponse("GCR", AbecsResponseStatus.ST_TIMEOUT));
                return Fail<CardEntry>(ResponseStatus.Timeout, "TEMPO ESGOTADO");
            }

            var pan = customer.Card.Pan;
            var mode = (customer.Card.EntryMode ?? "chip").ToLowerInvariant();
            var brand = brands?.FirstOrDefault(b => b.Covers(pan));
            if (brands != null && brand == null)
            {
                action?.Invoke(new CommandResponse("GCR", AbecsResponseStatus.ST_CARDAPPNAV));
                return Fail<CardEntry>(ResponseStatus.InvalidCard, "CARTAO NAO ACEITO");
            }
            var aid = brand == null ? null : device.Aids.FirstOrDefault(a => a.T1_BRANDID.Value == brand.Id);
            if (mode != "magstripe" && brands != null && aid == null)
            {
                action?.Invoke(new CommandResponse("GCR", device.Aids.Count == 0 ? AbecsResponseStatus.ST_TABERR : AbecsResponseStatus.ST_CARDAPPNAV));
                return Fail<CardEntry>(device.Aids.Count == 0 ? ResponseStatus.TableNotFound : ResponseStatus.InvalidCard, "APLICACAO NAO SUPORTADA");
            }

            if (transactionType == TransactionType.NOT_DEFINED && brand != null && !brand.IsCardBrandFull)
            {
                var option = new PinpadDisplay(communication).ShowSelectionMenu("TIPO DE CONTA", 0, "CREDITO", "DEBITO");
                if (option == 0)
                    return Fail<CardEntry>(ResponseStatus.UserCancelled, "OPERACAO CANCELADA");
                selectedTransactionType = option == 1 ? TransactionType.CREDIT : TransactionType.DEBIT;
            }

            var expiry = customer.ExpirationDate();
            var name = (customer.Card.HolderName ?? "").ToUpperInvariant();
            var serviceCode = mode == "magstripe" ? "101" : "201";
            device.TransactionCounter++;
            var capk = aid == null ? null : device.Capks.FirstOrDefault(c =>
                HexadecimalController.FromBytes(c.T2_RID.Value?.Data) == HexadecimalController.FromBytes(aid.T1_AID.Value.Data).Substring(0, 10));
            // ApplicationCryptogram here is a SHA-256 hash of PAN, expiry, amount and counter; on
            // a real EMV card the chip computes the cryptogram with its own key.
            card = new CardEntry
            {
                PrimaryAccountNumber = pan,
                PrimaryAccountNumberSequenceNumber = mode == "magstripe" ? (int?)null : 1,
                Track1 = $"B{pan}^{name}^{expiry:yyMM}{serviceCode}0000000000",
                Track2 = $"{pan}={expiry:yyMM}{serviceCode}0000000000",
                ExpirationDate = expiry,
                BrandId = brand?.Id ?? 0,
                BrandName = aid?.T1_LABEL.Value ?? brand?.Description,
                CardholderName = name,
                Type = mode == "magstripe" ? CardType.MagneticStripe : CardType.Emv,
                ReadingMode = mode == "contactless" ? CardType.CONTACTLESS : mode == "magstripe" ? CardType.MagneticStripe : CardType.Emv,
                ApplicationId = aid == null ? null : HexadecimalController.FromBytes(aid.T1_AID.Value.Data),
                ApplicationCryptogram = mode == "magstripe" ? null : Device.Cryptogram(pan, expiry, amount, device.TransactionCounter),
                NeedsPassword = mode != "contactless",
                IsFallback = isFallback,
                IsVoucher = brand?.IsVoucher ?? false,
                IsCardBrandFull = brand?.IsCardBrandFull ?? false,
                RecIdx = aid?.TAB_RECIDX.Value,
                CapkIdx = capk == null ? null : HexadecimalController.FromBytes(capk.T2_CAPKIDX.Value.Data)
            };
            cardAmount = amount;
            LastCommandStatus = ResponseStatus.Ok;
            action?.Invoke(new CommandResponse("GCR", AbecsResponseStatus.Ok));
            Device.Show($"{card.BrandName} {pan.Substring(0, 6)}******{pan.Substring(pan.Length - 4)}");
            return card;
        }

        public IPin ReadPassword(decimal amount, string pan, CardType cardType, string emvTagMandatory, string emvTagOptional,
            Action<IBaseResponse, string[]> callback = null)
        {
            communication.EnsureOpen();
            Device.Show($"VALOR: {amount.ToString("0.00", CultureInfo.InvariantCulture)}");
            Device.Show("SENHA:");
            var pin = Customer.Read().Pin;
            if (string.IsNullOrEmpty(pin))
            {
                callback?.Invoke(new CommandResponse("GPN", AbecsResponseStatus.ST_TIMEOUT), new string[0]);
                return Fail<IPin>(ResponseStatus.Timeout, "TEMPO ESGOTADO");
            }
            if (!pin.All(char.IsDigit) || pin.Length < 4 || pin.Length > 12)
            {
                callback?.Invoke(new CommandResponse("GPN", AbecsResponseStatus.ST_INVPARM), new string[0]);
                return Fail<IPin>(ResponseStatus.InvalidData, "SENHA INVALIDA");
            }

            var device = communication.Device;
            string cryptogram = null, emvData = "";
            if (cardType == CardType.Emv)
            {
                var expiry = card?.PrimaryAccountNumber == pan ? card.ExpirationDate : DateTime.MinValue;
                cryptogram = Device.Cryptogram(pan, expiry, amount, device.TransactionCounter);
                emvData = EmvTag.Build("9F26", cryptogram)
                          + EmvTag.Build("9F27", "80")
                          + EmvTag.Build("9F02", ((long)(amount * 100)).ToString("000000000000"))
                          + EmvTag.Build("9F36", device.TransactionCounter.ToString("X4"))
                          + EmvTag.Build("5F2A", "0986")
                          + EmvTag.Build("9F1A", "0076")
                          + EmvTag.Build("9F10", "");
            }
            LastCommandStatus = ResponseStatus.Ok;
            callback?.Invoke(new CommandResponse("GPN", AbecsResponseStatus.Ok), new string[0]);
            // PinBlock is the clear format-0 block, and the key serial number is made from the
            // device serial and the counter; a real pinpad returns the PIN block encrypted under
            // its key, with that key's serial number.
            return new Pin
            {
                ApplicationCryptogram = cryptogram,
                NeedsPassword = true,
                EmvData = emvData,
                PinBlock = Device.PinBlock(pin, pan),
                KeySerialNumber = "FFFF" + device.SerialNumber.Substring(3) + device.TransactionCounter.ToString("X7")
            };
        }

        /// <summary>Hands the host's answer to the card, which approves what the host approved.</summary>
        public (string, AbecsResponseStatus) FinishTransaction(IssuerEmvDataEntry data, string brandName, Action<IBaseResponse> callback)
        {
            communication.EnsureOpen();
            if (card == null)
            {
                callback?.Invoke(new CommandResponse("FNC", AbecsResponseStatus.Aborted));
                return (null, AbecsResponseStatus.Aborted);
            }
            var approved = data.AuthorizationStatus == AcquirerCommunicationStatus.Approved;
            // The card here approves whatever the host approved; a real EMV chip makes its own
            // final decision and can still decline a transaction that the host approved.
            var output = EmvTag.Build("9F27", approved ? "40" : "00")
                         + EmvTag.Build("8A", Convert.ToHexString(Encoding.ASCII.GetBytes(data.AuthorizationResponseCode ?? "")))
                         + EmvTag.Build("9F26", Device.Cryptogram(card.PrimaryAccountNumber, card.ExpirationDate, cardAmount, communication.Device.TransactionCounter + 1))
                         + (data.IssuerRelatedData ?? "");
            callback?.Invoke(new CommandResponse("FNC", AbecsResponseStatus.Ok));
            Device.Show(approved ? "TRANSACAO APROVADA" : "TRANSACAO NEGADA");
            return (output, AbecsResponseStatus.Ok);
        }

        public bool RemoveCard(string message)
        {
            communication.EnsureOpen();
            Device.Show(message ?? "RETIRE O CARTAO");
            card = null;
            return true;
        }
    }

    /// <summary>Asks the platform's finder for a pinpad; throws PinpadNotFoundException when none answers.</summary>
    public static class PinpadConnectionProvider
    {
        public static IPinpadConnection GetAt(string connectionName, string zenvaNia) =>
            CrossPlatformController.PinpadFinder.Find(connectionName, zenvaNia)
            ?? throw new PinpadNotFoundException(new InvalidOperationException($"No pinpad answered at '{connectionName}'."), connectionName);

        public static IPinpadConnection GetFirst(bool enableWifi, string zenvaNia) =>
            CrossPlatformController.PinpadFinder.Find(enableWifi, zenvaNia)
            ?? throw new PinpadNotFoundException(new InvalidOperationException("No pinpad answered."));
    }
}
