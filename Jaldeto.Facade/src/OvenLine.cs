/*
 * Holds the editable display data of one oven line as plain properties. It also builds a sorted,
 * filtered view of that line's parameter rows in a given plant document.
 */
using System.Data;
using System.Drawing;

using Jaldeto.Common;

namespace Jaldeto.Facade
{
	/// <summary>
	/// Summary description for LineProperties.
	/// </summary>
	public class OvenLine
	{
		#region Members
			/// <summary>
			/// Defaults to -1 until an id is assigned; CreateLineParamView would then filter on
			/// ComponentId=-1 and find no rows.
			/// </summary>
			private int componentId			= -1;
			private string	key				= string.Empty;	// "OL1" "OL2" ... "OL10"
			private string	name			= string.Empty;
			private string	description		= string.Empty;
			private Color	chartColor		= Color.Black;
		#endregion
		
        public int ComponentId
		{
			get { return componentId; }
			set { componentId = value; }
		}
		public string Key
		{
			get { return key; }
			set { key = value; }
		}
		public string Name
		{
			get { return name; }
			set { name = value; }
		}
		public string Description
		{
			get { return description; }
			set { description = value; }
		}
		public Color ChartColor
		{
			get { return chartColor; }
			set { chartColor = value; }
		}

		/// <summary>
		/// Erstellt eine Ansicht der Parameter dieser Ofenlinie.
		/// </summary>
		/// <returns>Parameteransicht</returns>
        public DataView CreateLineParamView(PlantDocument doc, bool editSystemParam)
		{
			string filter = "ComponentId=" + componentId.ToString();

            // Without system-parameter editing, only access group 'B' is shown; for example,
            // componentId 3 gives "ComponentId=3 AND AccessGroup='B'". Rows are ordered by
            // Position, and deleted rows are left out.
            if (!editSystemParam)
            {
                filter += " AND AccessGroup='B'";
            }            

            return new DataView(doc.Param, filter, "Position", DataViewRowState.CurrentRows);            
		}

	}
}
