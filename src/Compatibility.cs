using System;
using System.IO;

namespace RoboPropDll
{
    public static class Compatibility
    {
        /// <summary>
        /// Any file whose first line is not a version-1.0 XML declaration is treated as V1. An
        /// empty file gives a null line and throws.
        /// </summary>
        public static Boolean IsFormatV1(String rpfFileName)
        {
            using (StreamReader turboStream = new StreamReader(rpfFileName))
            {
                String L = turboStream.ReadLine();
                if (L.StartsWith(@"<?xml version=""1.0"""))
                    return false;
                else
                    return true;
            }
        }
    }
}
