/*
 * Checks user input for an oven line's Name and Description. It looks up that line component's
 * matching property row in the document and passes the row, with the input, to the inherited
 * IsValidPropertyInput.
 */
using System;
using Jaldeto.Common;

namespace Jaldeto.Facade
{
	/// <summary>
	/// Summary description for LinePropertyValidator.
	/// </summary>
	public class LinePropertyValidator : Validator
	{
		#region Members

        private int componentId;

		#endregion

		#region Operations

		public LinePropertyValidator(PlantDocument doc, int componentId)
			: base(doc)
		{
			this.componentId = componentId;
		}

		public ValidationResult CheckNameInput(string sInput)
		{
			return IsValidPropertyInput(GetPropertyRow("Name"), sInput);
		}

		public ValidationResult CheckDescriptionInput(string sInput)
		{
			return IsValidPropertyInput(GetPropertyRow("Description"), sInput);
		}

        private Jaldeto.Common.PlantData.PropertyRow GetPropertyRow(string key)
		{
            Jaldeto.Common.PlantData.PropertyRow row = doc.Property.GetByComponentKey(this.componentId, key);

            // A missing row throws InvalidOperationException instead of returning a
            // ValidationResult, so callers need a component that already has Name and Description
            // properties.
            if (row == null)
                throw new InvalidOperationException(string.Format("Es existiert keine Ofenlinien-Eigenschaft mit dem Kennzeichen '{0}'!", key));

			return row;
		}

		#endregion
	}
}
