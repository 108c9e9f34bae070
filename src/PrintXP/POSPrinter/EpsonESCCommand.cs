using System;

namespace PrintXP.POSPrinter
{
    /// <summary>
    /// Class for create ESC/POS Command
    /// </summary>
    public static class EpsonESCCommand
    {
        // bar code height
        public static byte DefaultBarcodeHeight = 162;


        /// <summary>
        /// HRI character position
        /// </summary>
        public enum BarcodeHRICharPosition : int
        {
            //
            // Summary:
            //     No Print
            None = 0,
            //
            // Summary:
            //     Above
            Above = 1,
            //
            // Summary:
            //     Below
            Below = 2,
            //
            // Summary:
            //     Above and Below
            Both = 3,
            //
            // Summary:
            //     No Print
            None_C = 48,
            //
            // Summary:
            //     Above
            Above_C = 49,
            //
            // Summary:
            //     Below
            Below_C = 50,
            //
            // Summary:
            //     Above and Below
            Both_C = 51
        }
        /// <summary>
        /// User selectable bar code system
        /// </summary>
        public enum BarcodeType1 : int
        {
            //
            // Summary:
            //     UPC-A
            UPC_A = 0,
            //
            // Summary:
            //     UPC-E
            UPC_E = 1,
            //
            // Summary:
            //     JAN13 (EAN13)
            JAN13_EAN13 = 2,
            //
            // Summary:
            //     JAN8 (EAN8)
            JAN8_EAN8 = 3,
            //
            // Summary:
            //     CODE39
            Code39 = 4,
            //
            // Summary:
            //     ITF
            ITF = 5,
            //
            // Summary:
            //     Codabar
            Codabar_NW7 = 6
        }
        /// <summary>
        /// Standard Mode code
        /// </summary>
        public enum BarcodeType2 : int
        {
            //
            // Summary:
            //     UPC-A
            UPC_A = 65,
            //
            // Summary:
            //     UPC-E
            UPC_E = 66,
            //
            // Summary:
            //     JAN13 (EAN13)
            JAN13_EAN13 = 67,
            //
            // Summary:
            //     JAN8 (EAN8)
            JAN8_EAN8 = 68,
            //
            // Summary:
            //     CODE39
            Code39 = 69,
            //
            // Summary:
            //     ITF
            ITF = 70,
            //
            // Summary:
            //     Codabar (NW-7)
            Codabar_NW7 = 71,
            //
            // Summary:
            //     CODE93
            Code93 = 72,
            //
            // Summary:
            //     CODE128
            Code128 = 73
        }
        /// <summary>
        /// Character code table
        /// </summary>
        public enum CharCode : int
        {
            //
            // Summary:
            //     PC437 (U.S.A., Standard Europe)
            PC437 = 0,
            //
            // Summary:
            //     Katakana
            Katakana = 1,
            //
            // Summary:
            //     PC850 (Multilingual)
            PC850 = 2,
            //
            // Summary:
            //     PC860 (Portuguese)
            PC860 = 3,
            //
            // Summary:
            //     PC863 (Canadian-French)
            PC863 = 4,
            //
            // Summary:
            //     PC865 (Nordic)
            PC865 = 5,
            //
            // Summary:
            //     Supported Models: TM-U220
            WPC1252 = 16,
            //
            // Summary:
            //     Supported Models: TM-U220
            PC866 = 17,
            //
            // Summary:
            //     Supported Models: TM-U220
            PC852 = 18,
            //
            // Summary:
            //     Supported Models: TM-U220
            PC858 = 19,
            //
            // Summary:
            //     Supported Models: TM-U220
            Thai42 = 20,
            //
            // Summary:
            //     Supported Models: TM-U220
            Thai11 = 21,
            //
            // Summary:
            //     Supported Models: TM-U220
            Thai13 = 22,
            //
            // Summary:
            //     Supported Models: TM-U220
            Thai14 = 23,
            //
            // Summary:
            //     Supported Models: TM-U220
            Thai16 = 24,
            //
            // Summary:
            //     Supported Models: TM-U220
            Thai17 = 25,
            //
            // Summary:
            //     Supported Models: TM-U220
            Thai18 = 26,
            //
            // Summary:
            //     User-defined page
            UserDefinedPage1 = 254,
            //
            // Summary:
            //     User-defined page
            UserDefinedPage2 = 255
        }
        /// <summary>
        /// Character Tables
        /// </summary>
        public enum CharacterTable : int
        {
            //
            // Summary:
            //     Character table 0
            CharTable0 = 0,
            //
            // Summary:
            //     Character table 1
            CharTable1 = 1,
            //
            // Summary:
            //     Character table 2
            CharTable2 = 2,
            //
            // Summary:
            //     Character table 3
            CharTable3 = 3
        }
        /// <summary>
        /// Code128 code system
        /// </summary>
        public enum Code128 : int
        {
            //
            // Summary:
            //     Code A
            CodeA = 0,
            //
            // Summary:
            //     Code B
            CodeB = 1,
            //
            // Summary:
            //     Code C
            CodeC = 2
        }
        /// <summary>
        /// Color setting
        /// </summary>
        public enum ColorMode : int
        {
            //
            // Summary:
            //     Black. When you use the TM-U220, set to this value.
            Color1 = 0,
            //
            // Summary:
            //     Red
            Color2 = 1
        }
        /// <summary>
        /// Drawer kick out
        /// </summary>
        public enum DrawerKickMode : int
        {
            //
            // Summary:
            //     Kick out to drawer connector pin 2.
            DrawerKickOut1 = 0,
            //
            // Summary:
            //     Kick out to drawer connector pin 5.
            DrawerKickOut2 = 1
        }
        /// <summary>
        /// Font Mode
        /// </summary>
        public enum FontMode : int
        {
            //
            // Summary:
            //     Font A (12×24)
            FontA = 0,
            //
            // Summary:
            //     Font B (9×17)
            FontB = 1,
            //
            // Summary:
            //     Font C (the specs depend on the printer)
            FontC = 2,
            //
            // Summary:
            //     Font A (12 × 24)
            FontA_C = 48,
            //
            // Summary:
            //     Font B (9 × 17)
            FontB_C = 49,
            //
            // Summary:
            //     Font C (the specs depend on the printer)
            FontC_C = 50
        }
        /// <summary>
        /// International character set
        /// </summary>
        public enum InternationalCharSet : int
        {
            //
            // Summary:
            //     U.S.A.
            USA = 0,
            //
            // Summary:
            //     France
            France = 1,
            //
            // Summary:
            //     Germany
            Germany = 2,
            //
            // Summary:
            //     U.K.
            UK = 3,
            //
            // Summary:
            //     Denmark I
            Denmark_I = 4,
            //
            // Summary:
            //     Sweden
            Sweden = 5,
            //
            // Summary:
            //     Italy
            Italy = 6,
            //
            // Summary:
            //     Spain I
            Spain_I = 7,
            //
            // Summary:
            //     Japan
            Japan_English = 8,
            //
            // Summary:
            //     Norway
            Norway = 9,
            //
            // Summary:
            //     Denmark II
            Denmark_II = 10,
            //
            // Summary:
            //     Spain II
            Spain_II = 11,
            //
            // Summary:
            //     Latin America
            LatinAmerica = 12,
            //
            // Summary:
            //     Korea
            Korea = 13,
            //
            // Summary:
            //     Legal
            Legal = 64
        }
        /// <summary>
        /// Justification of print data
        /// </summary>
        public enum JustificationMode : int
        {
            //
            // Summary:
            //     Left
            Left = 0,
            //
            // Summary:
            //     Center
            Center = 1,
            //
            // Summary:
            //     Right
            Right = 2
        }
        public enum ModeOnOff : int
        {
            //
            // Summary:
            //     Off
            Off = 0,
            //
            // Summary:
            //     On
            On = 1
        }
        /// <summary>
        /// Paper cut mode. FullCut can use with all models.
        /// </summary>
        public enum PaperCutModeA : int
        {
            //
            // Summary:
            //     Full cut (TM-U220)
            FullCut = 0,
            //
            // Summary:
            //     Feeds paper to (cutting position + 1.9 mm) and makes a partial cut (TM-U220)
            PartialCut = 1,
            //
            // Summary:
            //     Full cut (TM-U220)
            FullCut_C = 48,
            //
            // Summary:
            //     Feeds paper to (cutting position + 1.9 mm) and makes a partial cut (TM-U220)
            PartialCut_C = 49
        }
        /// <summary>
        /// Paper cut mode. Switch on platform.
        /// </summary>
        public enum PaperCutModeB : int
        {
            //
            // Summary:
            //     Full cut (after vertical motion)
            FullCut = 65,
            //
            // Summary:
            //     Partial cut (after vertical motion)
            PartialCut = 66
        }
        /// <summary>
        /// Underline mode
        /// </summary>
        public enum UnderlineMode : int
        {
            //
            // Summary:
            //     Off
            Off = 0,
            //
            // Summary:
            //     One dot-width
            OneDotWidth = 1,
            //
            // Summary:
            //     Two dot-width
            TwoDotWidth = 2,
            //
            // Summary:
            //     Off
            Off_C = 48,
            //
            // Summary:
            //     One dot-width
            OneDotWidth_C = 49,
            //
            // Summary:
            //     Two dot-width
            TwoDotWidth_C = 50
        }


        /// <summary>
        /// Get char from ASCII Code
        /// </summary>
        /// <param name="asciicode">The ascii code of the character which want to print out.</param>
        /// <returns>The character</returns>
        public static string GetCharString(int asciicode)
        {
            // Convert.ToChar keeps the value as given, so every command byte travels as one char
            // whose code equals the byte. Callers must keep these strings out of any encoding that
            // would remap chars above 127.
            return Convert.ToChar(asciicode).ToString();
        }


        /// <summary>
        /// Two-character Code128 escape prefixes, placed inside the barcode data to switch code set
        /// or insert a function character. A literal "{" in the data must be sent as "{{".
        /// </summary>
        public static string Code128_Shift = "{S";

        public static string Code128_CodeA = "{A";

        public static string Code128_CodeB = "{B";

        public static string Code128_CodeC = "{C";

        public static string Code128_FNC1 = "{1";

        public static string Code128_FNC2 = "{2";

        public static string Code128_FNC3 = "{3";

        public static string Code128_FNC4 = "{4";

        public static string Code128_LBracket = "{{";


        /// <summary>
        /// Return value of ESC Command.
        /// </summary>
        public static string ESCChar()
        {
            // ESC (27) opens most single-letter commands in this class.
            return GetCharString(27);
        }

        /// <summary>
        /// Return value of GS Command
        /// </summary>
        public static string GSChar()
        {
            // GS (29) opens the commands for barcodes, cutting and reverse printing.
            return GetCharString(29);
        }

        /// <summary>
        ///  Return value of New Line.
        /// </summary>
        public static string LineFeed()
        {
            // LF (0x0A) prints the line buffer and advances one line.
            return GetCharString(0x0A);
        }

        /// <summary>
        ///  Print mode command
        /// </summary>
        /// <param name="FontB">Font Style.<br/> True = FontB.<br/> False = FontA.</param>
        /// <param name="Emphasized">Add 1 dot wide side to the character in the " are specified and print</param>
        /// <param name="DoubleHeight">Double height</param>
        /// <param name="DoubleWidth">Double width</param>
        /// <param name="Underline">Add one dot thick line</param>
        /// <returns>Command</returns>
        public static string SetPrintMode(bool FontB, bool Emphasized, bool DoubleHeight, bool DoubleWidth, bool Underline)
        {
            // The flags add up to one bit mask for ESC !. For example, FontB plus DoubleWidth
            // gives 1 + 0x20 = 0x21. All flags set gives 0xB9, which still fits in a byte.
            byte n = 0;
            if (FontB) n += 1;
            if (Emphasized) n += 8;
            if (DoubleHeight) n += 0x10;
            if (DoubleWidth) n += 0x20;
            if (Underline) n += 0x80;
            return ESCChar() + GetCharString(0x21) + GetCharString(n);
        }

        /// <summary>
        /// Setting underline mode. If want to change style, must use this command.
        /// </summary>
        /// <param name="mode">Underline mode setting</param>
        /// <returns>ESC / POS command string</returns>
        public static string SetUnderLineMode(UnderlineMode mode)
        {
            // The enum value becomes the parameter byte. The _C members (48 to 50) are the
            // ASCII-digit forms of 0 to 2.
            byte n = (byte)mode;
            return ESCChar() + GetCharString(0x2D) + GetCharString(n);
        }

        /// <summary>
        /// Turn emphasized mode on/off
        /// </summary>
        public static string SetEmphasizedMode(ModeOnOff mode)
        {
            byte n = (byte)mode;
            return ESCChar() + GetCharString(0x45) + GetCharString(n);
        }

        /// <summary>
        /// Turn double-strike mode on/off
        /// </summary>
        public static string SetDoubleStrikeMode(ModeOnOff mode)
        {
            byte n = (byte)mode;
            return ESCChar() + GetCharString(0x47) + GetCharString(n);
        }

        /// <summary>
        /// Turn double-strike mode on/off
        /// </summary>
        public static string SetDoubleStrikeMode()
        {
            // ESC G 1 turns it on.
            return ESCChar() + GetCharString(0x47) + GetCharString((byte)ModeOnOff.On);
        }
        /// <summary>
        /// Cancel double-strike mode
        /// </summary>
        public static string CancelDoubleStrikeMode()
        {
            return ESCChar() + GetCharString(0x48);
        }
        public static string SetFontMode(FontMode mode)
        {
            // FontMode values go straight out as the ESC M parameter. FontA and FontA_C (0 or 48)
            // both select font A.
            byte n = (byte)mode;
            return ESCChar() + GetCharString(0x4D) + GetCharString(n);
        }

        public static string SetJustificationMode(JustificationMode mode)
        {
            byte n = (byte)mode;
            return ESCChar() + GetCharString(0x61) + GetCharString(n);
        }

        /// <summary>
        /// Set printer paper sensors
        /// </summary>
        /// <param name="EnablePaperRollNearEndSensor1"> Error for paper roll near end sensor 1</param>
        /// <param name="EnablePaperRollNearEndSensor2"> Error for paper roll near end sensor 2</param>
        /// <param name="EnablePaperRollEndSensor1"> Error for paper roll end sensor 1</param>
        /// <param name="EnablePaperRollEndSensor2"> Error for paper roll end sensor 2</param>
        public static string SetPaperSensors(bool EnablePaperRollNearEndSensor1,
            bool EnablePaperRollNearEndSensor2,
            bool EnablePaperRollEndSensor1,
            bool EnablePaperRollEndSensor2
            )
        {

            // Each sensor is one bit, so n ranges from 0 to 15. For example, both end sensors give
            // 4 + 8 = 12.
            byte n = 0;
            if (EnablePaperRollNearEndSensor1) n += 1;
            if (EnablePaperRollNearEndSensor2) n += 2;
            if (EnablePaperRollEndSensor1) n += 4;
            if (EnablePaperRollEndSensor2) n += 8;
            // ESC c 3 n selects the sensors that signal paper end.
            return ESCChar() + GetCharString(0x63) + GetCharString(0x33) + GetCharString(n);
        }

        /// <summary>
        /// Print and feed paper
        /// </summary>
        /// <param name="feedlines">Feed number of lines</param>
        /// <returns>Command</returns>
        public static string PrintAndFeed(byte feedlines)
        {
            return ESCChar() + GetCharString(0x64) + GetCharString(feedlines);
        }

        /// <summary>
        /// Print and reverse feed the number of specified lines.
        /// </summary>
        /// <param name="feedlines">Feed number of lines</param>
        /// <returns>Command</returns>
        public static string PrintAndReverseFeed(byte feedlines)
        {
            return ESCChar() + GetCharString(0x65) + GetCharString(feedlines);
        }

        /// <summary>
        /// Open drawer kick out
        /// </summary>
        /// <param name="mode">Drawer kick mode</param>
        /// <param name="t1">Must not exceed 255</param>
        /// <param name="t2">Must not exceed 255</param>
        /// <returns>Command</returns>
        public static string OpenDrawer(DrawerKickMode mode, byte t1, byte t2)
        {
            // ESC p m t1 t2: the pin, then the pulse on and off times.
            byte m = (byte)mode;
            return ESCChar() + GetCharString(0x70) + GetCharString(m) + GetCharString(t1) + GetCharString(t2);
        }

        /// <summary>
        /// Set Print Color
        /// </summary>
        /// <param name="mode">Color Mode</param>
        public static string SetPrintingColor(ColorMode mode)
        {
            byte c = (byte)mode;
            return ESCChar() + GetCharString(0x72) + GetCharString(c);
        }

        /// <summary>
        /// Select character code table
        /// </summary>
        /// <param name="mode"><see cref="CharCode"/> Character code table</param>
        /// <returns>Command</returns>
        public static string SetCharCodeTable(CharCode mode)
        {

            byte n = (byte)mode;
            // ESC t n, as SelectCharTable sends it.
            return ESCChar() + GetCharString(0x74) + GetCharString(n);
        }

        /// <summary>
        /// Select Character Table
        /// </summary>
        /// <param name="chartable">Character Table</param>
        public static string SelectCharTable(CharacterTable chartable)
        {
            byte n = (byte)chartable;
            return ESCChar() + GetCharString(0x74) + GetCharString(n);
        }

        /// <summary>
        /// Select an international character set
        /// </summary>
        /// <param name="mode">International character set</param>
        public static string SelectInternationalCharSet(InternationalCharSet mode)
        {
            byte n = (byte)mode;
            return ESCChar() + GetCharString(0x52) + GetCharString(n);
        }

        /// <summary>
        /// Turn white/black reverse print mode on/off
        /// </summary>
        /// <param name="mode">White/Black reverse print mode on/off</param>
        /// <returns>Command</returns>
        public static string ReverseWhiteBlack(ModeOnOff mode)
        {
            byte n = (byte)mode;
            return GSChar() + GetCharString(0x42) + GetCharString(n);
        }

        /// <summary>
        /// Paper cut 
        /// </summary>
        public static string CutPaperA(PaperCutModeA mode)
        {
            byte n = (byte)mode;
            return GSChar() + GetCharString(0x56) + GetCharString(n);

        }

        /// <summary>
        /// Paper cut after feeding paper
        /// </summary>
        /// <param name="verticalmotion">Vertical feed amount</param>
        /// <returns>Command</returns>
        public static string CutPaperB(PaperCutModeB mode, byte verticalmotion)
        {
            byte m = (byte)mode;
            return GSChar() + GetCharString(0x56) + GetCharString(m) + GetCharString(verticalmotion);

        }

        /// <summary>
        /// Set barcode height
        /// </summary>
        /// <param name="dots">Barcode height</param>
        /// <returns>Command</returns>
        public static string SetBarcodeHeight(byte dots)
        {
            return GSChar() + GetCharString(0x68) + GetCharString(dots);
        }

        /// <summary>
        /// Set barcode width.
        /// This setting  depend on usage. So you must verify.
        /// </summary>
        /// <param name="n">n value (2-6)</param>
        /// <returns>Command</returns>
        public static string SetBarcodeWidth(byte n)
        {
            // "w" is 0x77. Written as a literal, it is the same byte form as the other commands.
            return GSChar() + "w" + GetCharString(n);
        }

        /// <summary>
        /// Specify HRI character  print position
        /// </summary>
        /// <param name="mode">HRI character position mode.</param>
        public static string SetBarcodeHRICharPosition(BarcodeHRICharPosition mode)
        {
            byte n = (byte)mode;
            return GSChar() + GetCharString(0x48) + GetCharString(n);
        }

        /// <summary>
        /// Specify font for HRI characters
        /// </summary>
        /// <param name="mode">Font Mode</param>
        public static string SetBarcodeHRIFont(FontMode mode)
        {
            byte font = (byte)mode;
            return GSChar() + GetCharString(0x66) + GetCharString(font);
        }

        /// <summary>
        /// Print barcode. Bar-type1
        /// </summary>
        /// <param name="codesystem">Barcode type</param>
        /// <param name="k">Barcode Height</param>
        /// <param name="barcode">Barcode string</param>
        public static string PrintBarcode1(BarcodeType1 codesystem, byte k, string barcode, byte d)
        {
            // k and d are written around the data as given. Callers choose their meaning, such as
            // a length or a terminator.
            return GSChar() + GetCharString(0x6B) + GetCharString((byte)codesystem) + GetCharString(k) + barcode + GetCharString(d);
        }

        public static string PrintBarcode1(BarcodeType1 codesystem, string barcode)
        {
            // The trailing NUL ends the data for this form of GS k. This means the barcode text
            // must not itself contain a NUL.
            return GSChar() + GetCharString(0x6B) + GetCharString((byte)codesystem) + barcode + GetCharString(0x00);

        }

        /// <summary>
        ///  Print CODE128 barcode
        /// </summary>
        /// <param name="code">CODE128 Sub-code type</param>
        /// <param name="barcode">Barcode string</param>
        /// <param name="WithEscCommand">When false, only the code string is returned; when true, it is wrapped in the ESC/POS command</param>
        public static string PrintBarcodeCode128(Code128 code, string barcode, bool WithEscCommand)
        {
            // An undefined Code128 value leaves no start-code prefix, so only the raw barcode is
            // used.
            string textstring = "";
            switch (code)
            {
                case Code128.CodeA:
                    textstring = Code128_CodeA; break;
                case Code128.CodeB:
                    textstring = Code128_CodeB; break;
                case Code128.CodeC:
                    textstring = Code128_CodeC; break;
                default:
                    break;
            }
            textstring += barcode;
            // Without the command, only the prefixed data is returned.
            if (!WithEscCommand) return textstring;
            // The length byte counts the "{X" prefix too. For example, "{B" plus "12345" gives 7.
            // GetCharString goes through Convert.ToChar, so lengths above 255 produce a char that
            // does not fit in one byte.
            return GSChar() + GetCharString(0x6B) + GetCharString(0x49) + GetCharString(textstring.Length) + textstring;
        }


        /// <summary>
        /// Print barcode. Bar-type 2
        /// </summary>
        /// <param name="codesystem">Barcode type</param>
        /// <param name="n">HRI character length</param>
        /// <param name="barcode">Barcode string</param>
        public static string PrintBarcode2(BarcodeType2 codesystem, byte n, string barcode)
        {
            // The data follows n with no terminator, so n must equal barcode.Length for the
            // printer to find the end.
            return GSChar() + GetCharString(0x6B) + GetCharString((byte)codesystem) + GetCharString(n) + barcode;
        }

        /// <summary>
        /// Initialize printer
        /// </summary>
        public static string InitPrinter()
        {
            return ESCChar() + GetCharString(0x40);
        }
    };
}
