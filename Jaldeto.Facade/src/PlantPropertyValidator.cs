/*
 * Checks user input for the plant's descriptive and contact properties. Each Check method looks up
 * the Property row for its key in the document and passes it with the input to the base
 * Validator's IsValidPropertyInput. E-mail, telephone and fax input also goes through a format
 * check, but only when the first check passed and the input is not empty, so an empty field is
 * judged by the property row alone. A missing property row raises InvalidOperationException rather
 * than returning an invalid result.
 */
using System;
using Jaldeto.Common;
using Jaldeto.Facade;
using Jaldeto.Facade.Calculation;

namespace Jaldeto.Facade
{
	public class PlantPropertyValidator : Validator
	{
		public PlantPropertyValidator(PlantDocument doc)
			: base(doc)
		{
		}

		#region Validate functions
		
		public ValidationResult CheckNameInput( string sInput )
		{
			return IsValidPropertyInput(GetPropertyRow("Name"), sInput);
		}
		
		public ValidationResult CheckAddressInput( string sInput )
		{
			return IsValidPropertyInput(GetPropertyRow("Address"), sInput);
		}

		public ValidationResult CheckRemarksInput( string sInput )
		{
			return IsValidPropertyInput(GetPropertyRow("Remarks"), sInput);
		}

		public ValidationResult CheckContactNameInput(string sInput)
		{
			return IsValidPropertyInput(GetPropertyRow("ContactName"), sInput);
		}

		public ValidationResult CheckContactEmailInput(string sInput)
		{
			ValidationResult res=IsValidPropertyInput(GetPropertyRow("ContactEmail"), sInput);
			if (res.IsValid == true && !string.IsNullOrEmpty(sInput))
				res = IsValidEmailInput(sInput);
			return res;
		}

		public ValidationResult CheckContactVoiceInput(string sInput)
		{
			ValidationResult res=IsValidPropertyInput(GetPropertyRow("ContactVoice"), sInput);
			if (res.IsValid == true && !string.IsNullOrEmpty(sInput))
				res = IsValidPhoneInput(sInput);
			return res;
		}

		public ValidationResult CheckContactFaxInput(string sInput)
		{
			ValidationResult res = IsValidPropertyInput(GetPropertyRow("ContactFax"), sInput);
			if (res.IsValid == true && !string.IsNullOrEmpty(sInput))
				res = IsValidPhoneInput(sInput);
			return res;
		}

		/// <summary>
		/// History input uses no property row and is checked by the base class directly.
		/// </summary>
		public ValidationResult CheckHistoryInput( string sInput )
		{
			return IsValidHistoryInput(sInput);
		}
		#endregion

		private PlantData.PropertyRow GetPropertyRow( string key)
		{
			PlantData.PropertyRow row=doc.Property.GetByPlantKey(doc.Key, key);
			if(row==null)
				throw new InvalidOperationException(string.Format("Es existiert keine Anlageneigenschaft mit dem Kennzeichen '{0}'!", key));
			return row;
		}
	}
}
