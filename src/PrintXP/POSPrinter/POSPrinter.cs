/*
 * Base class for the POS printers that turns a list of print lines into one string for the device.
 * getPrintContent walks the list, passes each plain line through and hands each "PRTF(...)" line
 * to Lcmd2Pcmd. Lcmd2Pcmd maps a logical command name and its comma-separated arguments to printer
 * bytes for the chosen printer type. EP500 gets ESC/POS sequences, LP2844 gets caret label
 * commands and WD202 only a reset form. Subclasses call getPrintContent and then write the result
 * to their own port.
 */
using System;


namespace PrintXP.POSPrinter
{
    /// <summary>
    /// POS Printer Base Class
    /// </summary>
    public abstract class POSPrinter : IPOSPrinter
    {
        /// <summary>
        /// printing data process
        /// </summary>
        /// <param name="content">print data</param>
        /// <param name="numcopy">print copy</param>
        public abstract int PrintData(System.Collections.ArrayList content, int numcopy);

        /// <summary>
        /// printing data process
        /// </summary>
        /// <param name="content">print data</param>
        /// <param name="numcopy">print copy</param>
        /// <param name="docName">Document Name</param>
        public abstract int PrintData(System.Collections.ArrayList content, int numcopy, string docName);


        /// <summary>
        /// Get print content 
        /// </summary>
        /// <param name="_al">print source</param>
        /// <param name="m_prttype">Print type</param>
        /// <returns>string of print content</returns>
        protected string getPrintContent(System.Collections.ArrayList _al, CALDEFEN.clsPOSPrint.PRINTTYPE m_prttype)
        {
            string content = string.Empty;

            // Every element must be a string, because any other type throws InvalidCastException
            // from the foreach cast. Lines are joined in list order.
            foreach (string packetstring in _al)
            {
                //print command in S/W
                if (packetstring.StartsWith("PRTF("))
                {
                    // Replace strips every "PRTF(" and every ")" in the line, not just the outer
                    // pair, so an argument can't hold a closing parenthesis. For example
                    // "PRTF(ALIGN,C)" becomes "ALIGN,C", which splits to ["ALIGN","C"].
                    string exefun = packetstring.Replace("PRTF(", "").Replace(")", "");
                    // LP2844 ends every converted command with CRLF, even an empty result from an
                    // unknown command. Other types append the bytes with no line break.
                    if (m_prttype == CALDEFEN.clsPOSPrint.PRINTTYPE.LP2844)
                    {
                        content += (Lcmd2Pcmd(exefun.Split(new char[] { ',' }), m_prttype) + "\r\n");
                    }
                    else
                    {
                        content += Lcmd2Pcmd(exefun.Split(new char[] { ',' }), m_prttype);
                    }

                }
                else
                {
                    // Plain text gets CRLF for EP500 and LP2844 only, so for other types the
                    // caller must include its own line breaks.
                    if (m_prttype == CALDEFEN.clsPOSPrint.PRINTTYPE.EP500 || m_prttype == CALDEFEN.clsPOSPrint.PRINTTYPE.LP2844)
                    {
                        content += (packetstring + "\r\n");
                    }
                    else
                    {
                        content += packetstring;
                    }

                }

            }
            return content;
        }



        /// <summary>
        /// Print Command Convert. Logical to Physical
        /// </summary>
        /// <param name="cmds">Command Element Logical</param>
        /// <param name="prtType">Printer Type</param>
        /// <returns>print data>Command Element Physical(ESC/POS)</returns>
        protected string Lcmd2Pcmd(string[] cmds, CALDEFEN.clsPOSPrint.PRINTTYPE prtType)
        {
            // An unknown printer type or command name leaves cmd empty, so nothing is added for
            // it. Too few arguments throw IndexOutOfRangeException, and a non-numeric argument
            // given to int.Parse throws FormatException. Both reach the caller of getPrintContent.
            string cmd = "";
            switch (prtType)
            {
                case CALDEFEN.clsPOSPrint.PRINTTYPE.EP500:
                    switch (cmds[0])
                    {
                        case "@":
                            // ESC @ resets the printer, the same bytes as
                            // EpsonESCCommand.InitPrinter.
                            cmd = EpsonESCCommand.ESCChar() + "@";
                            break;
                        case "IMAGE":
                            // FS p 1 0 prints stored bit image 1 in normal mode.
                            cmd = EpsonESCCommand.GetCharString(28)
                                + "p" + (char)1 + (char)0;
                            break;
                        case "ALIGN":
                            // ESC a n, as in SetJustificationMode: C gives 1, L gives 0 and R
                            // gives 2. Any other value leaves cmd empty.
                            if (cmds[1] == "C")
                            {
                                cmd = EpsonESCCommand.ESCChar() + "a" + (char)1;
                            }
                            else if (cmds[1] == "L")
                            {
                                cmd = EpsonESCCommand.ESCChar() + "a" + (char)0;
                            }
                            else if (cmds[1] == "R")
                            {
                                cmd = EpsonESCCommand.ESCChar() + "a" + (char)2;
                            }

                            break;
                        case "FONT":
                            // ESC ! n uses the bits that SetPrintMode defines. "1" sets 0x10
                            // (double height), "2" sets 0x20 (double width), and "5" and "6" both
                            // set 0x30 (both). "0" clears every mode, and an unlisted value yields
                            // nothing.
                            if (cmds[1] == "0")
                            {
                                cmd = EpsonESCCommand.ESCChar() + "!" + (char)0;
                            }
                            else if (cmds[1] == "1")
                            {
                                cmd = EpsonESCCommand.ESCChar() + "!" + (char)0x10;
                            }
                            else if (cmds[1] == "2")
                            {
                                cmd = EpsonESCCommand.ESCChar() + "!" + (char)0x20;
                            }
                            else if (cmds[1] == "3")
                            {
                                cmd = EpsonESCCommand.ESCChar() + "!" + (char)0x40;
                            }
                            else if (cmds[1] == "4")
                            {
                                cmd = EpsonESCCommand.ESCChar() + "!" + (char)0x0c;
                            }
                            else if (cmds[1] == "5")
                            {
                                cmd = EpsonESCCommand.ESCChar() + "!" + (char)0x30;
                            }
                            else if (cmds[1] == "6")
                            {
                                cmd = EpsonESCCommand.ESCChar() + "!" + (char)0x30;
                            }
                            break;
                        case "BOLD1":
                            // The argument goes out as one character code. So "BOLD1,1" gives ESC
                            // E 1, like SetEmphasizedMode(On), and "BOLD2,1" gives ESC G 1 (double
                            // strike).
                            cmd = EpsonESCCommand.ESCChar() + "E" + (char)int.Parse(cmds[1]);
                            break;
                        case "BOLD2":
                            cmd = EpsonESCCommand.ESCChar() + "G" + (char)int.Parse(cmds[1]);
                            break;
                        case "LINEFEED":
                            // ESC d n, as in PrintAndFeed: "LINEFEED,3" prints the buffer and
                            // feeds three lines.
                            cmd = EpsonESCCommand.ESCChar() + "d" + (char)int.Parse(cmds[1]);
                            break;

                        case "P_RLINEFEED":
                            byte act = 1;
                            // If the count isn't a byte (0-255), the literal word P_RLINEFEED is
                            // sent as text instead of a command.
                            if (byte.TryParse(cmds[1], out act))
                                cmd = EpsonESCCommand.PrintAndReverseFeed(act);
                            else
                                cmd = cmds[0];
                            break;
                        case "CUT":
                            // Gives GS V 0 for "F" (full) and GS V 1 for "H" (partial), via
                            // CutPaperA.
                            if (cmds[1] == "F")
                            {
                                cmd = EpsonESCCommand.CutPaperA(EpsonESCCommand.PaperCutModeA.FullCut);
                            }
                            else if (cmds[1] == "H")
                            {
                                cmd = EpsonESCCommand.CutPaperA(EpsonESCCommand.PaperCutModeA.PartialCut);
                            }

                            break;
                        case "CASH":  //80t Cash Open
                            // ESC p 0 t1 t2: a 50 ms pulse on pin 2, then 240 ms off. Both times
                            // stay under 128, so any ANSI code page keeps their bytes.
                            cmd = EpsonESCCommand.OpenDrawer(EpsonESCCommand.DrawerKickMode.DrawerKickOut1, 25, 120);
                            break;

                        case "REVR":
                            // GS B n, ESC - n and ESC r n match ReverseWhiteBlack,
                            // SetUnderLineMode and SetPrintingColor, with the number taken
                            // straight from the argument.
                            cmd = EpsonESCCommand.GSChar() + "B" + (char)int.Parse(cmds[1]);
                            break;

                        case "LINE":
                            cmd = EpsonESCCommand.ESCChar() + "-" + (char)int.Parse(cmds[1]);
                            break;

                        case "COLOR":
                            cmd = EpsonESCCommand.ESCChar() + "r" + (char)int.Parse(cmds[1]);
                            break;
                        case "SIGN":
                            // The signature text in cmds[1] is passed to CALDEFEN.clsSignPrint,
                            // and its returned string is used as is.
                            CALDEFEN.clsSignPrint signPrint = new CALDEFEN.clsSignPrint();
                            cmd = signPrint.SignPrint(cmds[1]);
                            break;

                    }
                    break;


                case CALDEFEN.clsPOSPrint.PRINTTYPE.WD202:
                    // WD202 handles only "@", which becomes a vertical tab followed by 40 spaces.
                    // Every other command gives an empty string.
                    if (cmds[0] == "@")
                    {
                        cmd = "\v";

                        for (int i = 0; i < 40; i++)
                        {
                            cmd += " ";
                        }
                    }
                    break;
                case CALDEFEN.clsPOSPrint.PRINTTYPE.LP2844:
                    switch (cmds[0])
                    {
                        case "@":
                            // ^XA opens a label format and ^XZ closes it. ^FO sets the field
                            // origin from x and y, ^A takes four font arguments, ^FD…^FS wraps
                            // field data and ^BC starts a Code 128 barcode. All arguments are
                            // copied verbatim.
                            cmd = "^XA";
                            break;
                        case "LC":
                            cmd = "^FO " + cmds[1] + "," + cmds[2];
                            break;
                        case "FONT":
                            cmd = "^A" + cmds[1] + "," + cmds[2] + "," + cmds[3] + "," + cmds[4];

                            break;
                        case "STR":
                            cmd = "^FD" + cmds[1] + "^FS";
                            break;
                        case "B128":
                            cmd = "^BC " + cmds[1] + "," + cmds[2] + "," + cmds[3] + "," + cmds[4];
                            break;
                        case "END":
                            cmd = "^XZ";
                            break;
                    }
                    break;
                default:
                    break;
            }
            return cmd;
        }

    }
}
