/*
 * Prints all import definitions as a two-column table of id and name, sorted by ImportDefID and
 * read from the plant document, so logon and document loading happen first.
 */
using System;
using Jaldeto.Common;

namespace Jaldeto.Cmd.Util.Command
{
	class CmdListImportDefs : CmdBase
	{
		internal override void Execute()
		{
			PlantData.ImportDefinitionRow[] rows = Document.ImportDefinition.Select("", "ImportDefID") as PlantData.ImportDefinitionRow[];

			string sCol1 = "ImportDefID";
			string sCol2 = "Name";
			int col1Length = 0;
			int col2Length = 0;

			MaxLength(rows,out col1Length, out col2Length);

			// Each column is as wide as its longest value or its header. With ids of up to three
			// digits, the width stays 11 from "ImportDefID".
			col1Length = Math.Max(col1Length, sCol1.Length);
			col2Length = Math.Max(col2Length, sCol2.Length);

			WriteLine(sCol1.PadRight(col1Length) + "\t" + sCol2.PadRight(col2Length));
			WriteLine(new string('-', col1Length) + "\t" + new string('-', col2Length));

			foreach (PlantData.ImportDefinitionRow row in rows)
			{
				// Ids are right-aligned with PadLeft, and names are left-aligned.
				Write(row.ImportDefId.ToString().PadLeft(col1Length));
				Write("\t");
				WriteLine(row.Name.PadRight(col2Length));
			}
		}


		protected override string GetCommandHelp()
		{
			return
@"/CMD:ListImportDefs
   Queries a list of all import definitions.";
		}

		private void MaxLength(PlantData.ImportDefinitionRow[] list, out int h1Length, out int h2Length)
		{
			h1Length = 0;
			h2Length = 0;
			foreach (PlantData.ImportDefinitionRow row in list)
			{

				h1Length = Math.Max(h1Length, row.ImportDefId.ToString().Length);
				h2Length = Math.Max(h2Length, row.Name.Length);
			}
		}

	}
}
