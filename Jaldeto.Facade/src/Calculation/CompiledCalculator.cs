// The built-in calculator, used when a plant document has no calculation code of its own: a plain
// energy and CO2 balance of one oven line over the period of its variables (masses and volumes are
// the amounts of the period; names as in Templates\Parameter.xls, constants from its Constants
// sheet):
//   hsteam    = h(Tsteam, psteam), bilinear between the points of the enthalpy table    [kJ/kg]
//   Esteamout = Msteam * (hsteam - cpH2O * TempH2O) / 3600, energy delivered with steam  [MWh]
//   Eaddtot   = (Moiltot * Hoil + Vgastot * cCH4gas / 100 * HCH4) / 3600, oil and gas   [MWh]
//   Etot      = Esteamout / etaBoiler, energy fired                                      [MWh]
//   Ewaste    = Etot - Eaddtot, energy from the waste                                    [MWh]
//   Hv        = Ewaste * 3600 / Mwastetot, heating value of the waste                    [MJ/t]
//   CO2tot    = Vfg * cCO2fg / 100 * rhoCO2 / 1000, CO2 in the flue gas                  [t]
//   CO2add    = Moiltot * EFoil + Vgastot * cCH4gas / 100 * rhoCO2 / 1000, of oil and gas [t]
// Uncertainties are propagated to first order (inputs uncorrelated); enthalpies and constants count
// as exact. The balance has no redundant measurement, so the adjustment (data reconciliation)
// changes nothing. CheckData tests every input variable against its limits. The report totals are
// the same balance; the totals (Moiltot, Vgastot, Mwastetot) are then the user's manual inputs.
using System;

namespace Jaldeto.Facade.Calculation
{
    public class CompiledCalculator : CalculatorBase
    {
        public CompiledCalculator(PlantDocument doc, bool useCachedRecValues)
            : base(doc, useCachedRecValues)
        {
        }

        public override string Version
        {
            get { return "1.0"; }
        }

        protected override void Calculate(bool adjustment)
        {
            double t = (Val("Tsteam").Avg - Tsteam1) / (Tsteam2 - Tsteam1);
            double p = (Val("psteam").Avg - psteam1) / (psteam2 - psteam1);
            double hsteam = hT1p1 + (hT2p1 - hT1p1) * t + (hT1p2 - hT1p1) * p + (hT2p2 - hT2p1 - hT1p2 + hT1p1) * t * p;
            Set("hsteam", new AvgValue(hsteam, 0));

            AvgValue dh = Sum(new AvgValue(hsteam, 0), Mul(Val("TempH2O"), Const("cpH2O")), -1);
            AvgValue esteam = Mul(Prod(Val("Msteam"), dh), 1 / 3600d);
            AvgValue gas = Mul(Prod(Val("Vgastot"), Val("cCH4gas")), 1 / 100d);
            AvgValue eadd = Mul(Sum(Mul(Val("Moiltot"), Const("Hoil")), Mul(gas, Const("HCH4")), 1), 1 / 3600d);
            AvgValue etot = Mul(esteam, 1 / Const("etaBoiler"));
            AvgValue ewaste = Sum(etot, eadd, -1);
            Set("Esteamout", esteam);
            Set("Eaddtot", eadd);
            Set("Etot", etot);
            Set("Ewaste", ewaste);
            Set("Hv", Mul(Quot(ewaste, Val("Mwastetot")), 3600));

            double rhoCO2 = Const("rhoCO2") / 1000;
            Set("CO2tot", Mul(Prod(Val("Vfg"), Val("cCO2fg")), rhoCO2 / 100));
            Set("CO2add", Sum(Mul(Val("Moiltot"), Const("EFoil")), Mul(gas, rhoCO2), 1));
        }

        protected override bool CheckData()
        {
            foreach (Variable v in m_Vars.Values)
            {
                if (!v.IsResult && !v.CheckMinMax())
                    m_Messages.AddErrorMessage(CalcMessageTargetType.Param, v.Key,
                        string.Format("'{0}' = {1} {2} is missing or out of its limits.", v.Key, v.Value.Avg, v.Unit));
            }
            return !m_Messages.HasErrors();
        }

        protected override void CalculateReportTotals()
        {
            Calculate(false);
        }

        private AvgValue Val(string key)
        {
            return m_Vars[key].Value;
        }

        private double Const(string key)
        {
            return m_Const[key].Value;
        }

        private void Set(string key, AvgValue value)
        {
            m_Vars[key].Value = value;
        }

        private static double U(AvgValue a)
        {
            return a.IsUncertNull ? 0 : a.Uncert;
        }

        private static AvgValue Mul(AvgValue a, double f)
        {
            return new AvgValue(a.Avg * f, U(a) * Math.Abs(f));
        }

        private static AvgValue Sum(AvgValue a, AvgValue b, double fb)
        {
            return new AvgValue(a.Avg + fb * b.Avg, Hyp(U(a), fb * U(b)));
        }

        private static AvgValue Prod(AvgValue a, AvgValue b)
        {
            return new AvgValue(a.Avg * b.Avg, Hyp(b.Avg * U(a), a.Avg * U(b)));
        }

        private static AvgValue Quot(AvgValue a, AvgValue b)
        {
            double v = a.Avg / b.Avg;
            return new AvgValue(v, Hyp(U(a), v * U(b)) / Math.Abs(b.Avg));
        }

        private static double Hyp(double x, double y)
        {
            return Math.Sqrt(x * x + y * y);
        }
    }
}
