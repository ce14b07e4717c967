// Stand-in for MruFiles of Obrotro.Framework (the maker's framework, not available): a list of the
// most recently used files, kept in a settings string (paths separated by '|', newest first).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obrotro.Framework
{
	public class MruFiles
	{
		private readonly List<string> m_Files;
		private readonly int m_MaxCount;

		public MruFiles(int maxCount, string serialized)
		{
			m_MaxCount = maxCount;
			m_Files = (serialized ?? "").Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Take(maxCount).ToList();
		}

		/// <summary>The files, newest first.</summary>
		public string[] Files
		{
			get { return m_Files.ToArray(); }
		}

		/// <summary>Puts the file at the top (once); the oldest beyond the maximum count drop out.</summary>
		public void Add(string file)
		{
			m_Files.RemoveAll(f => string.Equals(f, file, StringComparison.OrdinalIgnoreCase));
			m_Files.Insert(0, file);
			if (m_Files.Count > m_MaxCount)
				m_Files.RemoveRange(m_MaxCount, m_Files.Count - m_MaxCount);
		}

		public string AsMruString()
		{
			return string.Join("|", m_Files);
		}
	}
}
