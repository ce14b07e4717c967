/*
 * Prints every plant as a table of GUID and name, taken from the plant list of PlantDocumentSystem
 * instead of an opened document. Because the Document property is never read, this command runs no
 * logon and loads no document.
 */
using System;
using System.Collections.Generic;
using Jaldeto.Common;

namespace Jaldeto.Cmd.Util.Command
{
	class CmdListPlants : CmdBase
	{
		internal override void Execute()
		{
			//
			// note: Don't get plant list from document; opening a document takes
			// take too long time; get the plant document list from the DB instead.
			//

			PlantListDictionary plants = PDS.GetPlantList();

			string sCol1 = "PlantGuid";
			string sCol2 = "Name";
			int col1Length = 0;
			int col2Length = 0;

			MaxLength(plants,out col1Length, out col2Length);

			// A GUID in its default string form is 36 characters long, so the first column becomes
			// 36 wide once any plant is listed. With no plants, only the header and dashes at
			// header width are printed.
			col1Length = Math.Max(col1Length, sCol1.Length);
			col2Length = Math.Max(col2Length, sCol2.Length);

			WriteLine(sCol1.PadRight(col1Length) + "\t" + sCol2.PadRight(col2Length));
			WriteLine(new string('-', col1Length) + "\t" + new string('-', col2Length));

			foreach (KeyValuePair<Guid, PlantListItem> kv in plants)
			{
				// Keys are right-aligned in their column, and names are padded on the right.
				Write(kv.Key.ToString().PadLeft(col1Length));
				Write("\t");
				WriteLine(kv.Value.Name.PadRight(col2Length));
			}
		}
		protected override string GetCommandHelp()
		{
			return
@"/CMD:ListPlants
   Queries a list of all plant documents.";
		}

		private void MaxLength(PlantListDictionary list, out int h1Length, out int h2Length)
		{
			h1Length = 0;
			h2Length = 0;
			foreach (KeyValuePair<Guid, PlantListItem> kv in list)
			{

				h1Length = Math.Max(h1Length, kv.Key.ToString().Length);
				h2Length = Math.Max(h2Length, kv.Value.Name.Length);
			}
		}
	}
}
