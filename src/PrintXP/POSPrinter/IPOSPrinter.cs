using System;

namespace PrintXP.POSPrinter
{
    /// <summary>
    /// A printer that turns a line list into output, returning 0 on success and a negative code
    /// on failure.
    /// </summary>
    public interface IPOSPrinter
    {
        int PrintData(System.Collections.ArrayList content, int numcopy);

        int PrintData(System.Collections.ArrayList content, int numcopy, string docName);
    }
}
