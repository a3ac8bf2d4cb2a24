/*
 * Decides whether a file uses the older format by reading only its first line: any first line that
 * does not start with an XML 1.0 declaration counts as old.
 */
using System;
using System.IO;

namespace RoboPropDll
{
    public static class Compatibility
    {
        public static Boolean IsFormatV1(String rpfFileName)
        {
            using (StreamReader reader = new StreamReader(rpfFileName))
            {
                String line = reader.ReadLine();
                if (line.StartsWith(@"<?xml version=""1.0"""))
                    return false;
                else
                    return true;
            }
        }
    }
}
