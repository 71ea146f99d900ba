namespace RFIDReaderAPI.MyHelper
{
    using System;

    public class Helper_ChipType
    {
        /// <summary>
        /// The chip's maker from a TID or serial number, "" when it is not known. A Gen2 TID starts
        /// with E2 and holds the 9-bit mask-designer id in the three hex digits after it; an
        /// ISO15693 or ISO18000-6B UID starts with E0 and holds the maker's code in its next byte.
        /// </summary>
        public static string GetChipType(string barcode)
        {
            if (barcode.StartsWith("E2") && barcode.Length >= 5)
            {
                switch (Convert.ToInt32(barcode.Substring(2, 3), 16) & 0x1FF)
                {
                    case 0x001: return "Impinj";
                    case 0x003: return "Alien";
                    case 0x006: return "NXP";
                    case 0x00B: return "EM Microelectronic";
                    case 0x024: return "RFMicron";
                }
            }
            else if (barcode.StartsWith("E0") && barcode.Length >= 4)
            {
                switch (barcode.Substring(2, 2))
                {
                    case "04": return "NXP";
                    case "07": return "Texas Instruments";
                    case "02": return "STMicroelectronics";
                }
            }
            return "";
        }
    }
}
