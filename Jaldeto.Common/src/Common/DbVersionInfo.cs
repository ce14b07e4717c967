using System;

namespace Jaldeto.Common
{
    /// <summary>
    /// Version of a plant database schema, "major.minor". Two instances are equal when their numbers are.
    /// </summary>
    public class DbVersionInfo
    {
        private readonly int m_Major;
        private readonly int m_Minor;

        public DbVersionInfo(int major, int minor)
        {
            this.m_Major = major;
            this.m_Minor = minor;
        }

        /// <summary>
        /// A missing or invalid part, as in "1." or ".", counts as 0.
        /// </summary>
        public DbVersionInfo(string version)
        {
            // Null counts as empty text, so parts always has a first element. TryParse leaves 0
            // for a part it cannot read, and parts after the second, as in "1.2.3", are ignored.
            string[] parts = (version ?? string.Empty).Split('.');
            int.TryParse(parts[0], out this.m_Major);
            if (parts.Length > 1)
                int.TryParse(parts[1], out this.m_Minor);
        }

        public string Version
        {
            get { return this.m_Major + "." + this.m_Minor; }
        }

        public override string ToString()
        {
            return this.Version;
        }

        public override bool Equals(object obj)
        {
            DbVersionInfo other = obj as DbVersionInfo;
            return other != null && other.m_Major == this.m_Major && other.m_Minor == this.m_Minor;
        }

        public override int GetHashCode()
        {
            // Version 1.2 hashes to 1002. Equal versions always hash alike, as this method and
            // Equals use the same two numbers.
            return this.m_Major * 1000 + this.m_Minor;
        }

        public static bool operator ==(DbVersionInfo a, DbVersionInfo b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(DbVersionInfo a, DbVersionInfo b)
        {
            return !(a == b);
        }
    }
}
