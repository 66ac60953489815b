/*
 * Holds one variable value that arrives with a message header. The value is kept as raw bytes plus
 * a declared data type, and ConvertVarDataToCsharpType turns it into a .NET value when it is asked
 * for. The VarData and OldVarData properties, the CSV writer and ToString all go through that
 * decoder, so the declared type and the byte length must agree, or the decoded value comes out as
 * null or "?". SerializeToCSVLine writes one row in the column order of GenerateCSVHeader, and
 * ReadFromCSV walks those same columns by position to rebuild instances, putting the header fields
 * into a new GCDMessageHeader. Fields reach the data contract serializer through their data member
 * names and reach Json.NET through the JsonProperty members.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using Newtonsoft.Json;

namespace GCDWebService.SDK.WCF.Contracts
{
   /// <summary>
   /// Data member names set the wire names. Because the type carries DataContract, Json.NET
   /// serializes only members marked DataMember or JsonProperty and skips those marked JsonIgnore.
   /// </summary>
   [Serializable, DataContract(Namespace = "http://schemas.datacontract.org/2004/07/TELVORIX.GCDWebService.SDK")]
   public sealed class GCDVarData
   {
      /// <summary>
      /// Supplies the CSV columns from CLS and SSID through the GPS values. SerializeToCSVLine and
      /// ToString dereference it, so it must be set before either is called.
      /// </summary>
      [DataMember(Name = "MessageHeader")] private GCDMessageHeader m_MessageHeader;
      /// <summary>
      /// Also the source of m_VarDataId; ReadFromCSV sets it to the file line number.
      /// </summary>
      [DataMember(Name = "Id")] private Int64 m_Id;

      /// <summary>
      /// Derived from Id by the Id setter and kept out of JSON; the data contract still carries it.
      /// </summary>
      [JsonIgnore]
      [DataMember(Name = "VarDataId")]
      private Guid m_VarDataId;
      [DataMember(Name = "VarName")] private string m_VarName;
      [DataMember(Name = "VarDataType")] private VariableDataType m_VarDataType;
      [DataMember(Name = "VarTransferReason")] private VariableTransferReason m_VarTransferReason;
      [DataMember(Name = "VarState")] private VariableState m_VarState;
      /// <summary>
      /// Kept out of JSON because its data member name VarData would clash with the decoded VarData
      /// property; the bytes reach JSON through the VarDataRaw property instead.
      /// </summary>
      [JsonIgnore]
      [DataMember(Name = "VarData")] private byte[] m_VarDataRaw;
      /// <summary>
      /// Same arrangement as m_VarDataRaw: JSON gets the bytes from OldVarDataRaw and the decoded
      /// value from OldVarData.
      /// </summary>
      [JsonIgnore]
      [DataMember(Name = "OldVarData")] private byte[] m_OldVarDataRaw;
      [DataMember(Name = "SlewIntervall")] private UInt32 m_SlewIntervall;

      internal GCDVarData()
      {
      }

      /// <summary>
      /// Takes the values without checks; ReadFromCSV calls it directly, and Create puts the header
      /// check in front of it.
      /// </summary>
      private GCDVarData(Int64 id, GCDMessageHeader header, string varName, VariableDataType varDataType,
                         VariableTransferReason varTransferReason, VariableState varState,
                         byte[] varDataRaw = null, byte[] oldVarDataRaw = null, UInt32 slewIntervall = 0)
      {
         // Goes through the property rather than the field, so m_VarDataId is rebuilt from the new
         // Id.
         this.Id = id;
         this.m_MessageHeader = header;
         this.m_VarName = varName;
         this.m_VarDataType = varDataType;
         this.m_VarTransferReason = varTransferReason;
         this.m_VarState = varState;
         this.m_VarDataRaw = varDataRaw;
         this.m_OldVarDataRaw = oldVarDataRaw;
         this.m_SlewIntervall = slewIntervall;
      }

      /// <summary>
      /// Rejects a null header with ArgumentNullException, then builds the instance through the
      /// private constructor, with the given defaults for raw data and slew interval.
      /// </summary>
      internal static GCDVarData Create(Int64 id, GCDMessageHeader header, string varName, VariableDataType varDataType,
                                        VariableTransferReason varTransferReason, VariableState varState,
                                        byte[] varDataRaw = null, byte[] oldVarDataRaw = null,
                                        UInt32 slewIntervall = 0)
      {
         if (header == null)
            throw new ArgumentNullException("header");

         if (string.IsNullOrWhiteSpace("varName"))
            throw new ArgumentException("The specified value can not be null or empty string.");

         return new GCDVarData(id, header, varName, varDataType, varTransferReason, varState, varDataRaw, oldVarDataRaw,
                               slewIntervall);
      }

      public long Id
      {
         get { return this.m_Id; }
         // Each assignment also rebuilds m_VarDataId. The eight bytes of the Id, in BitConverter's
         // machine byte order, fill the first half of a 16-byte buffer and the rest stays zero, so
         // equal Ids give equal GUIDs and distinct Ids give distinct ones.
         internal set
         {
            this.m_Id = value;
            byte[] buffer = new byte[16];
            BitConverter.GetBytes(this.m_Id).CopyTo(buffer, 0);
            this.m_VarDataId = new Guid(buffer);
         }
      }

      /// <summary>
      /// Returns the GUID built from Id by the Id setter, or the value received through the data
      /// contract.
      /// </summary>
      [Obsolete("Obsolete, just returns random GUID. Please use Id property instead.")]
      public Guid VarDataId
      {
         get { return m_VarDataId; }
      }

      public GCDMessageHeader MessageHeader
      {
         get { return m_MessageHeader; }
         internal set { m_MessageHeader = value; }
      }

      public uint SlewIntervall
      {
         get { return m_SlewIntervall; }
         internal set { m_SlewIntervall = value; }
      }

      [JsonProperty]
      public byte[] VarDataRaw
      {
         get { return m_VarDataRaw; }
         internal set { m_VarDataRaw = value; }
      }

      [JsonProperty]
      public byte[] OldVarDataRaw
      {
         get { return m_OldVarDataRaw; }
         internal set { m_OldVarDataRaw = value; }
      }

      public VariableState VarState
      {
         get { return m_VarState; }
         internal set { m_VarState = value; }
      }

      public VariableTransferReason VarTransferReason
      {
         get { return m_VarTransferReason; }
         internal set { m_VarTransferReason = value; }
      }

      public VariableDataType VarDataType
      {
         get { return m_VarDataType; }
         internal set { m_VarDataType = value; }
      }

      /// <summary>
      /// Gives the byte width that a value of the declared type needs: 8, 4, 2 or 1 for the
      /// fixed-size numbers, the current raw array length for RAW and UTF8_STRING (0 when no array
      /// is set), and 0 for any other type. For example, a FLOAT_32BIT variable reports 4 even when
      /// VarDataRaw holds a different number of bytes.
      /// </summary>
      public int VarTypeLength
      {
         get
         {
            int result = 0;
            switch (m_VarDataType)
            {
            case VariableDataType.UNSIGNED_LONG_64BIT:
            case VariableDataType.SIGNED_LONG_64BIT:
            case VariableDataType.DOUBLE_64BIT:
               result = 8;
               break;
            case VariableDataType.UNSIGNED_INTEGER_32BIT:
            case VariableDataType.SIGNED_INTEGER_32BIT:
            case VariableDataType.FLOAT_32BIT:
               result = 4;
               break;
            case VariableDataType.UNSIGNED_SHORT_16BIT:
            case VariableDataType.SIGNED_SHORT_16BIT:
               result = 2;
               break;
            case VariableDataType.UNSIGNED_BYTE_8BIT:
            case VariableDataType.SIGNED_BYTE_8BIT:
               result = 1;
               break;
            case VariableDataType.RAW:
            case VariableDataType.UTF8_STRING:
               result = m_VarDataRaw != null ? m_VarDataRaw.Length : 0;
               break;
            default:
               result = 0;
               break;
            }

            return result;
         }
      }

      public string VarName
      {
         get { return m_VarName; }
         internal set { m_VarName = value; }
      }

      /// <summary>
      /// Returns the fixed column names, prefixed with a "T;" column when addTruck is set.
      /// ReadFromCSV recognises the newer layout by the text "CLS;" in the first line and the truck
      /// column by a leading "T;".
      /// </summary>
      public static string GenerateCSVHeader(char seperator = ';', bool addTruck = false)
      {
         const string strHeader =
            @"CLS; SSID; AppID; DT; DTO; VN; VT; VTL; VD; VD RAW; OVD; OVD RAW; VS; TR; SI; IO; GPS LT; GPS LN; GPS HD; GPS SP; GPS QA; GPS SA; GPS HE; GPS DI";
         return string.Format("{0}{1}", addTruck ? "T;" : string.Empty, strHeader);
      }

      /// <summary>
      /// Writes one row in the column order of GenerateCSVHeader with the same addTruck choice, and
      /// ReadFromCSV reads the columns back by position. Numbers appended here use the current
      /// culture; ReadFromCSV turns commas into dots before parsing, so a decimal comma still reads
      /// back.
      /// </summary>
      public string SerializeToCSVLine(char separator = ';', bool addTruck = false)
      {
         StringBuilder result = new StringBuilder();
         if (addTruck)
         {
            result.Append(this.m_MessageHeader.Machine);
            result.Append(separator);
         }
         // CLS column: the data class name, which ReadFromCSV parses back with Enum.Parse.
         result.Append(Enum.GetName(typeof (GCDDataClass), this.m_MessageHeader.DataClass));
         result.Append(separator);
         result.Append(this.m_MessageHeader.SessionId);
         result.Append(separator);
         result.Append(this.m_MessageHeader.AppId);
         result.Append(separator);
         // The "s" format gives a sortable date and time without fractions or zone, which
         // ReadFromCSV parses with the invariant culture.
         result.Append(this.m_MessageHeader.DateTimeUTC.ToString("s"));
         result.Append(separator);
         result.Append(this.m_MessageHeader.DataTimeUTCOffset);
         result.Append(separator);
         result.Append(VarName);
         result.Append(separator);
         result.Append(VarDataType);
         result.Append(separator);
         result.Append(this.VarTypeLength);
         result.Append(separator);

         // VD column: the decoded value. VarData returns null when the bytes don't fit the type,
         // and calling ToString on that null throws, so the catch writes "?". For example, a
         // DOUBLE_64BIT variable holding 4 bytes ends up as "?".
         try
         {
            if (this.VarDataRaw != null)
            {
               string dataStr;
               switch (VarDataType)
               {
               case VariableDataType.UTF8_STRING:
                  // Double quotes are turned into single quotes so the value can be wrapped in
                  // double quotes. Separators inside the text are turned into spaces.
                  dataStr = VarData.ToString().Replace('\"', '\'').Replace(separator, ' ');
                  result.Append("\"" + dataStr + "\"");
                  break;
               // INVALID and RAW leave the decoded column empty; the bytes still appear in the VD
               // RAW column.
               case VariableDataType.INVALID:
               case VariableDataType.RAW:
                  break;

               default:
                  result.Append(VarData.ToString());
                  break;
               }
            }
         }
         catch
         {
            result.Append("?");
         }

         result.Append(separator);

         // VD RAW column: BitConverter.ToString writes hex pairs joined by dashes, such as 0A-FF,
         // which StringToByteArray turns back into bytes.
         if (VarDataRaw != null)
         {
            result.Append(BitConverter.ToString(VarDataRaw));
         }

         result.Append(separator);

         // OVD column: the bytes are decoded directly, so a length or type mismatch throws and is
         // replaced by "?".
         try
         {
            if (this.OldVarDataRaw != null)
            {
               result.Append(ConvertVarDataToCsharpType(OldVarDataRaw, VarDataType));
            }
         }
         catch
         {
            result.Append("?");
         }

         result.Append(separator);

         if (this.OldVarDataRaw != null)
         {
            result.Append(BitConverter.ToString(this.OldVarDataRaw));
         }

         result.Append(separator);
         result.Append(VarState);
         result.Append(separator);
         result.Append(VarTransferReason);
         result.Append(separator);
         result.Append(SlewIntervall);
         result.Append(separator);
         // The GPIO text is wrapped in single quotes; ReadFromCSV does not read this column.
         result.Append("'");
         result.Append(m_MessageHeader.GPIOStateReadableString);
         result.Append("'");
         result.Append(separator);
         result.Append(m_MessageHeader.GPSLatitude);
         result.Append(separator);
         result.Append(m_MessageHeader.GPSLongitude);
         result.Append(separator);
         result.Append(m_MessageHeader.GPSHeading);
         result.Append(separator);
         result.Append(m_MessageHeader.GPSSpeed);
         result.Append(separator);
         result.Append(m_MessageHeader.GPSQuality);
         result.Append(separator);
         result.Append(m_MessageHeader.GPSSatCount);
         result.Append(separator);
         result.Append(m_MessageHeader.GPSAltitude);
         result.Append(separator);
         result.Append(m_MessageHeader.GPSDistance);
         return result.ToString();
      }

      /// <summary>
      /// Reads a file written with GenerateCSVHeader and SerializeToCSVLine, and throws
      /// FileNotFoundException when the file is missing. The first line is taken as the header and
      /// never parsed as data. A line that fails to parse is recorded in errors with its line
      /// number and the file path, and reading goes on with the next line.
      /// </summary>
      public static List<GCDVarData> ReadFromCSV(string filePath, out List<FileLoadException> errors,
                                                 char separator = ';')
      {
         if (File.Exists(filePath) == false)
            throw new FileNotFoundException();

         List<GCDVarData> result = new List<GCDVarData>();
         errors = new List<FileLoadException>();

         // The true argument lets the reader detect the encoding from a byte order mark.
         using (StreamReader sr = new StreamReader(filePath, true))
         {
            const byte LEGACYFORMAT = 0x01;
            const byte NEWFORMAT = 0x02;

            string line;
            // A file without "CLS;" in its header is read in the legacy layout, which has no CLS,
            // SSID or AppID columns and starts with DT.
            byte format = LEGACYFORMAT;
            bool withTruck = false;
            int lineno = 0;
            while ((line = sr.ReadLine()) != null)
            {
               // Blank lines still advance lineno, so the numbers in errors and in each record's
               // Id match the physical file lines.
               ++lineno;
               if (lineno == 1)
               {
                   format = line.Contains("CLS;") ? NEWFORMAT : LEGACYFORMAT;
                      withTruck = line.StartsWith("T;");
               }
               else
               {
                  if (string.IsNullOrWhiteSpace(line) == false)
                  {
                     try
                     {
                        // Turns decimal commas into dots so the invariant-culture parsers below
                        // accept them.
                        line = line.Replace(',', '.');
                        int pos = 0;
                        // Every column is read by a running index. A row with too few columns
                        // throws IndexOutOfRangeException, which the catch records as a parse
                        // error.
                        string[] strVars = line.Split(separator);
                        string truck = null;
                        string sessionid = null;

                        // In the truck layout the first column holds the truck and is also used as
                        // the session id; otherwise both stay null.
                        if (withTruck)
                        {
                           truck = strVars[pos].Trim();
                           sessionid = truck;
                           ++pos;
                        }
                        // Legacy rows have no CLS column and default to CMP.
                        GCDDataClass dataClass = GCDDataClass.CMP;

                        if (format == NEWFORMAT)
                        {
                           dataClass = (GCDDataClass) Enum.Parse(typeof (GCDDataClass), strVars[pos]);
                           ++pos;
                           // Skips the SSID and AppID columns.
                           ++pos;
                           ++pos;
                        }

                        // This reads the DT column. Lines written by SerializeToCSVLine contain
                        // SSID and AppID before DT, so this offset and the writer must agree.
                        DateTime dt = DateTime.Parse(strVars[pos], CultureInfo.InvariantCulture,
                                                     DateTimeStyles.AdjustToUniversal);
                        ++pos;
                        short dto = short.Parse(strVars[pos], CultureInfo.InvariantCulture);
                        ++pos;
                        string varName = strVars[pos];
                        ++pos;
                        // VT column; Enum.Parse throws for a name that isn't a VariableDataType
                        // member.
                        VariableDataType varDt = (VariableDataType) Enum.Parse(typeof (VariableDataType), strVars[pos]);
                        ++pos;
                        // Skips the VTL and VD columns: the length follows from the type and the
                        // value is rebuilt from the raw bytes.
                        ++pos;
                        ++pos;
                        // An empty VD RAW column gives a null array, not an empty one.
                        byte[] rawData = string.IsNullOrWhiteSpace(strVars[pos])
                                            ? null
                                            : StringToByteArray(strVars[pos]);
                        ++pos;
                        // Skips the decoded OVD column.
                        ++pos;
                        byte[] oldRawData = string.IsNullOrWhiteSpace(strVars[pos])
                                               ? null
                                               : StringToByteArray(strVars[pos]);
                        ++pos;
                        VariableState varState = (VariableState) Enum.Parse(typeof (VariableState), strVars[pos]);
                        ++pos;
                        VariableTransferReason transferReason =
                           (VariableTransferReason) Enum.Parse(typeof (VariableTransferReason), strVars[pos]);
                        ++pos;
                        uint slewIntervall = uint.Parse(strVars[pos], CultureInfo.InvariantCulture);
                        ++pos;

                        //GPIO State ignored
                        ulong? gpioState = null;
                        ++pos;

                        // Each GPS column is optional: an empty cell gives null, and any other
                        // text must parse with the invariant culture.
                        double? latittude = string.IsNullOrWhiteSpace(strVars[pos])
                                               ? null
                                               : (Double?) double.Parse(strVars[pos], CultureInfo.InvariantCulture);
                        ++pos;
                        double? longitude = string.IsNullOrWhiteSpace(strVars[pos])
                                               ? null
                                               : (Double?) double.Parse(strVars[pos], CultureInfo.InvariantCulture);
                        ++pos;
                        float? heading = string.IsNullOrWhiteSpace(strVars[pos])
                                            ? null
                                            : (Single?) float.Parse(strVars[pos], CultureInfo.InvariantCulture);
                        ++pos;
                        float? speed = string.IsNullOrWhiteSpace(strVars[pos])
                                          ? null
                                          : (Single?) float.Parse(strVars[pos], CultureInfo.InvariantCulture);
                        ++pos;
                        byte? quality = string.IsNullOrWhiteSpace(strVars[pos])
                                           ? null
                                           : (Byte?) byte.Parse(strVars[pos], CultureInfo.InvariantCulture);
                        ++pos;
                        byte? satCount = string.IsNullOrWhiteSpace(strVars[pos])
                                            ? null
                                            : (Byte?) byte.Parse(strVars[pos], CultureInfo.InvariantCulture);
                        ++pos;
                        float? alt = string.IsNullOrWhiteSpace(strVars[pos])
                                        ? null
                                        : (Single?) float.Parse(strVars[pos], CultureInfo.InvariantCulture);
                        ++pos;

                        uint? dist = string.IsNullOrWhiteSpace(strVars[pos])
                                        ? null
                                        : (uint?) uint.Parse(strVars[pos], CultureInfo.InvariantCulture);
                        ++pos;

                        // Every record read from a file gets the DOUBLE_RESOLUTION flag, a new
                        // random GUID, the line number as the first header argument and the format
                        // byte taken from the first line.
                        const GCDMessageDataFlags FLAGS = GCDMessageDataFlags.DOUBLE_RESOLUTION;
                        GCDMessageHeader header = GCDMessageHeader.Create(lineno, dataClass,
                                                                          sessionid, Guid.NewGuid(), truck, format, dt,
                                                                          dto, FLAGS, dist, alt, satCount, speed,
                                                                          heading,
                                                                          quality, latittude, longitude, gpioState);
                        // Uses the private constructor directly, with the line number as Id.
                        GCDVarData v = new GCDVarData(lineno, header, varName, varDt, transferReason, varState, rawData,
                                                      oldRawData, slewIntervall);
                        result.Add(v);
                    }
                     catch(Exception ex)
                     {
                        errors.Add(new FileLoadException(string.Format("Parse error occurred at line {0}", lineno),
                           filePath, ex));
                     }
                  }
               }
            }
         }

         return result;
      }

      /// <summary>
      /// Removes dashes, "0x" prefixes and spaces, then reads each pair of hex digits as one byte:
      /// "0A-FF" becomes "0AFF" and then {0x0A, 0xFF}. An odd count of digits makes the last
      /// Substring call throw, which ReadFromCSV records as a parse error.
      /// </summary>
      private static byte[] StringToByteArray(string hexString)
      {
         hexString = hexString.Replace("-", string.Empty);
         hexString = hexString.Replace("0x", string.Empty);
         hexString = hexString.Replace(" ", string.Empty);
         hexString = hexString.Trim();
         int length = hexString.Length;
         byte[] bytes = new byte[length / 2];
         for (int i = 0; i < length; i += 2)
            bytes[i / 2] = Convert.ToByte(hexString.Substring(i, 2), 16);
         return bytes;
      }

      /// <summary>
      /// Builds a new anonymous object on each access, so VarData and OldVarData are decoded again
      /// every time; it has the same members as DataObject.
      /// </summary>
      public Object TinyDataObject
      {
         get
         {
            return new
               {
                  VarName,
                  VarDataType,
                  VarTypeLength,
                  VarData,
                  VarDataRaw,
                  OldVarData,
                  OldVarDataRaw,
                  VarState,
                  VarTransferReason,
                  SlewIntervall
               };
         }
      }

      public Object DataObject
      {
         get
         {
            return new
               {
                  VarName,
                  VarDataType,
                  VarTypeLength,
                  VarData,
                  VarDataRaw,
                  OldVarData,
                  OldVarDataRaw,
                  VarState,
                  VarTransferReason,
                  SlewIntervall
               };
         }
      }

      /// <summary>
      /// Decodes OldVarDataRaw on every read. A missing array, a length that doesn't fit the type
      /// or an unsupported type all give null instead of an exception.
      /// </summary>
      [JsonProperty]
      public Object OldVarData
      {
         get
         {
            Object result = null;
            if (OldVarDataRaw != null)
            {
               try
               {
                  result = ConvertVarDataToCsharpType(OldVarDataRaw, VarDataType);
               }
               catch
               {
                  result = null;
               }
            }

            return result;
         }
      }

      /// <summary>
      /// Same decoding as OldVarData, applied to VarDataRaw; SerializeToCSVLine and ToString read
      /// this property.
      /// </summary>
      [JsonProperty]
      public Object VarData
      {
         get
         {
            Object result = null;

            if (VarDataRaw != null)
            {
               try
               {
                  result = ConvertVarDataToCsharpType(VarDataRaw, VarDataType);
               }
               catch
               {
                  result = null;
               }
            }

            return result;
         }
      }

      /// <summary>
      /// Checks that the array length matches the type width exactly, then decodes with
      /// BitConverter in the machine's byte order. For example, SIGNED_BYTE_8BIT with {0xFF} gives
      /// -1, and UNSIGNED_BYTE_8BIT with the same byte gives 255. UTF8_STRING accepts any length,
      /// with an empty array giving an empty string, and RAW returns the same array instance.
      /// INVALID and any other unlisted type throw NotImplementedException.
      /// </summary>
      public static Object ConvertVarDataToCsharpType(byte[] data, VariableDataType dataType)
      {
         if (data == null)
            throw new ArgumentNullException("data");
         Object result = null;
         switch (dataType)
         {
         case VariableDataType.DOUBLE_64BIT:
            if (data.Length != 8)
               throw new ArgumentOutOfRangeException("data");
            result = BitConverter.ToDouble(data, 0);
            break;
         case VariableDataType.FLOAT_32BIT:
            if (data.Length != 4)
               throw new ArgumentOutOfRangeException("data");
            result = BitConverter.ToSingle(data, 0);
            break;
         case VariableDataType.SIGNED_BYTE_8BIT:
            if (data.Length != 1)
               throw new ArgumentOutOfRangeException("data");
            result = (sbyte) data[0];
            break;
         case VariableDataType.SIGNED_INTEGER_32BIT:
            if (data.Length != 4)
               throw new ArgumentOutOfRangeException("data");
            result = BitConverter.ToInt32(data, 0);
            break;
         case VariableDataType.SIGNED_LONG_64BIT:
            if (data.Length != 8)
               throw new ArgumentOutOfRangeException("data");
            result = BitConverter.ToInt64(data, 0);
            break;
         case VariableDataType.SIGNED_SHORT_16BIT:
            if (data.Length != 2)
               throw new ArgumentOutOfRangeException("data");
            result = BitConverter.ToInt16(data, 0);
            break;
         case VariableDataType.UNSIGNED_BYTE_8BIT:
            if (data.Length != 1)
               throw new ArgumentOutOfRangeException("data");
            result = data[0];
            break;
         case VariableDataType.UNSIGNED_INTEGER_32BIT:
            if (data.Length != 4)
               throw new ArgumentOutOfRangeException("data");
            result = BitConverter.ToUInt32(data, 0);
            break;
         case VariableDataType.UNSIGNED_LONG_64BIT:
            if (data.Length != 8)
               throw new ArgumentOutOfRangeException("data");
            result = BitConverter.ToUInt64(data, 0);
            break;
         case VariableDataType.UNSIGNED_SHORT_16BIT:
            if (data.Length != 2)
               throw new ArgumentOutOfRangeException("data");
            result = BitConverter.ToUInt16(data, 0);
            break;
         case VariableDataType.UTF8_STRING:
            result = Encoding.UTF8.GetString(data);
            break;
         case VariableDataType.RAW:
            result = data;
            break;
         default:
            throw new NotImplementedException();
         }

         return result;
      }

      /// <summary>
      /// Builds a short key:value summary. A value that fails to decode is written as empty because
      /// VarData then returns null, and MessageHeader must be set because the GPIO part reads it.
      /// </summary>
      public override string ToString()
      {
         StringBuilder serialize = new StringBuilder();
         serialize.Append("VN:");
         serialize.Append(VarName);
         serialize.Append(";");
         serialize.Append("VT:");
         serialize.Append(VarDataType);
         serialize.Append(";");
         serialize.Append("VD:");
         serialize.Append(VarData);
         serialize.Append(";");
         serialize.Append("OVD:");
         serialize.Append(OldVarData);
         serialize.Append(";");
         serialize.Append("VS:");
         serialize.Append(VarState);
         serialize.Append(";");
         serialize.Append("TR:");
         serialize.Append(VarTransferReason);
         serialize.Append(";");
         serialize.Append("SI:");
         serialize.Append(SlewIntervall);
         serialize.Append(";");
         serialize.Append("GPIO:");
         serialize.Append(MessageHeader.GPIOStateReadableString);
         return serialize.ToString();
      }
   }
}
