using System.IO;
using System.Threading;

public static class SRFileUtil
{
    /// <summary>
    /// Retries once after an IOException. Sleep(0) gives up the rest of the time slice so whatever
    /// holds a file lock can release it. A second failure propagates to the caller.
    /// </summary>
    public static void DeleteDirectory(string path)
    {
        // This is a fix for access to path denied caused by something not having given up file lock yet
        try
        {
            Directory.Delete(path, true);
        }
        catch (IOException)
        {
            Thread.Sleep(0);
            Directory.Delete(path, true);
        }
    }

    /// <summary>
    /// Shifts by ten bits less than each unit, then divides by 1024 to keep up to three decimals.
    /// For example, 1536 gives 1536/1024 = "1.5 KB", and 3670016 &gt;&gt; 10 = 3584, /1024 = "3.5
    /// MB". Values under 1024 print as whole bytes.
    /// </summary>
    public static string GetBytesReadable(long i)
    {
        // Get sign prefix
        var sign = i < 0 ? "-" : "";
        // Get absolute value
        var absolute_i = i < 0 ? -i : i;
        // Determine the suffix and readable value
        string suffix;
        double readable;
        // Thresholds are powers of two: 2^60, 2^50, 2^40, 2^30, 2^20 and 2^10.
        if (absolute_i >= 0x1000000000000000) // Exabyte
        {
            suffix = "EB";
            readable = (absolute_i >> 50);
        }
        else if (absolute_i >= 0x4000000000000) // Petabyte
        {
            suffix = "PB";
            readable = (absolute_i >> 40);
        }
        else if (absolute_i >= 0x10000000000) // Terabyte
        {
            suffix = "TB";
            readable = (absolute_i >> 30);
        }
        else if (absolute_i >= 0x40000000) // Gigabyte
        {
            suffix = "GB";
            readable = (absolute_i >> 20);
        }
        else if (absolute_i >= 0x100000) // Megabyte
        {
            suffix = "MB";
            readable = (absolute_i >> 10);
        }
        else if (absolute_i >= 0x400) // Kilobyte
        {
            suffix = "KB";
            readable = absolute_i;
        }
        else
        {
            return sign + absolute_i.ToString("0 B"); // Byte
        }
        // Divide by 1024 to get fractional value
        readable = (readable / 1024);
        // Return formatted number with suffix
        return sign + readable.ToString("0.### ") + suffix;
    }
}
