/*
 * Reads barcodes and quantities from terminal rows, sums CIS inventory files, builds export lines
 * and derives a machine-bound key, choosing a layout by DeviceImportType where one matters.
 * GetBarcode and GetQuantity log and swallow every exception and return "" or 0, so callers must
 * treat those values as a failed row. GetKey calls GetActivationKey, which reads the baseboard
 * serial through GetSerialMother, and hashes twice with SHA-256.
 */
using Common.Enum;
using Common.Helper.Extention;
using Common.Model;
using Microsoft.Win32;
using NerpLabels;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;


namespace Common.Helper
{
    public static class DeviceHelper
    {
        /// <summary>
        /// An out-of-range Substring or any other exception is logged and gives "", the same result
        /// as a null or empty row.
        /// </summary>
        public static string GetBarcode(string row, DeviceImportType type)
        {
            try
            {
                string ret = "";
                if (row.IsNullOrEmpties())
                {
                    return "";
                }
                switch (type)
                {
                    // Strixus has no body of its own and falls through to the pipe-separated
                    // layout, taking the first field.
                    case DeviceImportType.Strixus:

                    case DeviceImportType.MOVI:
                    case DeviceImportType.Generico:
                        ret = row.Split('|')[0];
                        break;
                    case DeviceImportType.OASI:
                        // OASI rows starting with "i" in either case are fixed-width, with the
                        // barcode in the 13 characters from offset 23; other OASI rows are
                        // comma-separated with the barcode first.
                        if (row.ToLower().StartsWith("i"))
                        {
                            ret = row.Substring(23, 13);
                        }
                        else
                        {
                            ret = row.Split(',')?[0] ?? "";
                        }
                        break;
                    case DeviceImportType.Sacos:
                        ret = row.Left(13).Right(6);
                        break;
                    // BrandOne takes the 13 characters from offset 5, so a row shorter than 18
                    // characters throws and ends in the catch.
                    case DeviceImportType.BrandOne:
                        ret = row.Substring(5, 13);
                        break;
                    default:
                        ret = row.Left(13);
                        break;
                }

                // Applies to every type after the switch: a barcode with five leading zeros keeps
                // only Right(8), e.g. "0000012345678" becomes "12345678".
                if (ret.StartsWith("00000"))
                {
                    ret = ret.Right(8);
                }

                return ret.Trim();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);

                return "";
            }
        }

        /// <summary>
        /// Uses the same per-type layouts as GetBarcode. An empty row or any exception gives 0.
        /// Delimited layouts with a missing or non-integer second field default to 1, so a row
        /// holding only a barcode counts as one piece.
        /// </summary>
        public static int GetQuantity(string row, DeviceImportType type)
        {
            try
            {
                int ret = 1;
                if (row.IsNullOrEmpties())
                {
                    return 0;
                }
                switch (type)
                {
                    case DeviceImportType.BrandOne:
                        ret = row.Substring(20).Trim().ToInt();
                        break;
                    case DeviceImportType.Strixus:
                    case DeviceImportType.MOVI:
                    case DeviceImportType.Generico:
                        ret = row.Split('|')?.ElementAtOrDefault(1).ToIntOrNull() ?? 1;
                        break;
                    case DeviceImportType.OASI:
                        if (row.ToLower().StartsWith("i"))
                        {
                            // Fixed-width OASI quantities sit in the six characters from offset
                            // 36; non-numeric content makes int.Parse throw, and the method then
                            // returns 0 rather than the default 1.
                            ret = int.Parse(row.Substring(36, 6));
                        }
                        else
                        {
                            ret = row.Split(',')?.ElementAtOrDefault(1).ToIntOrNull() ?? 1;
                        }
                        break;
                    case DeviceImportType.Sacos:

                        // Math.Min clamps the start so a Sacos row of 14 characters or fewer
                        // yields an empty tail instead of throwing; the quantity then falls back
                        // to 1 when ToIntOrNull returns null.
                        ret = row.Substring(Math.Min(14, row.Length)).Trim().ToIntOrNull() ?? 1;
                        break;
                    default:
                        // A row shorter than 20 characters throws here and the method returns 0.
                        ret = row.Substring(20).Trim().ToInt();
                        break;
                }
                return ret;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);

                return 0;
            }
        }

        /// <summary>
        /// Captures a six-digit code, then a quantity of six digits, a dot and optional decimals.
        /// The pattern is unanchored, so it can match inside a longer row; e.g. "123456000012.500"
        /// gives code "123456" and quantity 12.5.
        /// </summary>
        private static readonly Regex _cisRow = new Regex(@"(\d{6})(\d{6}\.\d*)", RegexOptions.Compiled);

        /// <summary>
        /// Legge le righe di un inventario CIS: codice di 6 cifre seguito dalla
        /// quantità (6 cifre, punto e decimali).
        /// Restituisce il cumulato delle quantità per codice,
        /// nell'ordine di prima occorrenza in file. Le righe non valide vengono
        /// aggiunte in invalidRows.
        /// </summary>
        public static List<KeyValuePair<string, double>> ReadCisInventory(IEnumerable<string> rows, List<string> invalidRows)
        {
            // result keeps first-occurrence order and map holds each code's index in it, so a
            // repeated code updates its existing entry in place instead of being appended.
            List<KeyValuePair<string, double>> result = new List<KeyValuePair<string, double>>();
            Dictionary<string, int> map = new Dictionary<string, int>();
            foreach (string row in rows)
            {
                if (string.IsNullOrWhiteSpace(row))
                {
                    continue;
                }
                Match m = _cisRow.Match(row);
                if (!m.Success)
                {
                    invalidRows?.Add(row);
                    continue;
                }
                string code = m.Groups[1].Value;
                double qty = double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture);
                if (map.TryGetValue(code, out int index))
                {
                    // Running totals are rounded to three decimals so binary drift does not build
                    // up; e.g. 0.1 then 0.2 for one code stores 0.3, not 0.30000000000000004. A
                    // code seen once keeps its quantity unrounded.
                    result[index] = new KeyValuePair<string, double>(code, Math.Round(result[index].Value + qty, 3));
                }
                else
                {
                    map.Add(code, result.Count);
                    result.Add(new KeyValuePair<string, double>(code, qty));
                }
            }
            return result;
        }
        private static string AddressBytesToString(byte[] addressBytes)
        {
            return String.Join(":", addressBytes.Select(b => b.ToString("X2")).ToArray());
        }

        private static string GetActivationKey()
        {
            string manopola = GetHashString(GetSerialMother());
            return manopola;
        }


        /// <summary>
        /// Queries WMI Win32_BaseBoard and keeps the SerialNumber of the last board returned. A
        /// single space marks that nothing was read, so an empty result, a failed query or a null
        /// SerialNumber whose ToString throws all end in "Errore".
        /// </summary>
        public static string GetSerialMother()
        {
            string serial = " ";
            ManagementObjectSearcher objSearcher = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_BaseBoard");

            try
            {
                foreach (ManagementObject queryObj in objSearcher.Get())
                {
                    serial = queryObj["SerialNumber"].ToString();
                }
            }
            catch (Exception)
            {
                serial = " ";
            }

            if (serial != " ") return serial;
            else return "Errore";
        }

        public static byte[] GetHash(string inputString)
        {
            using (HashAlgorithm algorithm = SHA256.Create())
                return algorithm.ComputeHash(Encoding.UTF8.GetBytes(inputString));
        }

        public static string GetHashString(string inputString)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in GetHash(inputString))
                sb.Append(b.ToString("x2"));

            return sb.ToString();
        }

        /// <summary>
        /// The result depends on both the machine's baseboard serial and s, and every call runs a
        /// new WMI query.
        /// </summary>
        public static string GetKey(string s)
        {
            string todecript = GetActivationKey() + s;
            string ret = GetHashString(todecript);
            return ret;
        }

        public static string GetHeaderExport(DeviceImportType type)
        {
            string ret = null;
            switch (type)
            {
                case DeviceImportType.MOVI:
                    ret = "Barcode|Descrizione|Stock|Prezzo|Note";
                    break;
                case DeviceImportType.BrandOne:
                  
                    break;
                case DeviceImportType.Generico:
                   
                    break;
                case DeviceImportType.OASI:
                   
                    break;
                case DeviceImportType.Sacos:
                  
                    break;
                case DeviceImportType.Strixus:
                   
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Returns null when the type has no export format, the item is null or its barcode is
        /// empty. "0.00" formatting follows the current culture, so a quantity of 3.5 may be
        /// written "3.50" or "3,50".
        /// </summary>
        public static string GetExportRow(DeviceImportType type, ItemForExportDeviceModel item)
        {
            switch (type)
            {
                case DeviceImportType.MOVI:
                    if (item != null && !string.IsNullOrEmpty(item.Barcode))
                    {
                        // The trailing "|." fills the Note column of the five-field MOVI header
                        // with a dot.
                        return item.Barcode + "|" + item.Description + "|" + item.Quantity.ToString("0.00") + "|" + item.Price.ToString("0.00") + "|.";
                    }
                        break;
                case DeviceImportType.BrandOne:

                    break;

                case DeviceImportType.Generico:
                case DeviceImportType.Strixus:
                    if (item != null && !string.IsNullOrEmpty(item.Barcode))
                    {
                        // Same fields as MOVI without the Note column; these types have no header
                        // line.
                        return item.Barcode + "|" + item.Description + "|" + item.Quantity.ToString("0.00") + "|" + item.Price.ToString("0.00");
                    }
                    break;
            }

            return null;
        }


    }


}
