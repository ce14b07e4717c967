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

		public MruFiles(int maxCount, string serialized)
		{
			m_Files = (serialized ?? "").Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Take(maxCount).ToList();
		}

		public string AsMruString()
		{
			return string.Join("|", m_Files);
		}
	}
}
