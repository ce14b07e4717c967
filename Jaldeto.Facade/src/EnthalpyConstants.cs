namespace Jaldeto.Facade
{
	/// <summary>
	/// Specific enthalpies (kJ/kg) of the medium at two temperatures (°C) and two pressures (bar),
	/// enthalpy_i_j = h(temp_i, pressure_j), for a bilinear interpolation by the calculation.
	/// Values from the steam tables: superheated steam at 400/450 °C and 40/60 bar, pressurised
	/// water at 100/150 °C and 10/20 bar.
	/// </summary>
	public class EnthalpyConstants
	{
		public readonly double pressure1, pressure2, temp1, temp2;
		public readonly double enthalpy_1_1, enthalpy_1_2, enthalpy_2_1, enthalpy_2_2;

		public EnthalpyConstants(EnthalpyMedium medium)
		{
			if (medium == EnthalpyMedium.Water)
			{
				pressure1 = 10; pressure2 = 20; temp1 = 100; temp2 = 150;
				enthalpy_1_1 = 419.7; enthalpy_1_2 = 420.5; enthalpy_2_1 = 632.5; enthalpy_2_2 = 633.1;
			}
			else
			{
				pressure1 = 40; pressure2 = 60; temp1 = 400; temp2 = 450;
				enthalpy_1_1 = 3214.5; enthalpy_1_2 = 3178.3; enthalpy_2_1 = 3331.2; enthalpy_2_2 = 3302.9;
			}
		}
	}
}
