/*
 * Returns the trimmed text after an argument's first colon, for example "/CMD: Foo" gives "Foo".
 * Without a colon it returns an empty string.
 */
using System;

namespace Instutil
{
    static class Util
    {
        public static string GetArgumentValue(string arg)
        {
            string[] args = arg.Split(":".ToCharArray(), 2);
            if (args.Length < 2)
                return string.Empty;
            
            return args[1].Trim();
        }
    }
}
