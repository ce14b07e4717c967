using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Jaldeto.Common;
using Jaldeto.Reports;
using Xunit;

namespace Jaldeto.Tests
{
    public class CommonTests
    {
        [Fact]
        public void ReportDataReadsBackWhatItWrites()
        {
            var data = new ReportData { JaldetoVersion = "1.0", PeriodLast = new DateTime(2020, 1, 2), CalcTime = 42 };
            data.Plant.Common.Rows.Add("Mwaste", 1.5, DBNull.Value);
            data.Plant.Period.AddPeriodRow("Observed", new DateTime(2020, 1, 1), new DateTime(2020, 1, 2));
            var line = new ReportLineData();
            line.CalcResultNldr.Columns.Add("Mwaste", typeof(double));
            line.CalcResultNldr.Rows.Add(new DateTime(2020, 1, 1, 1, 0, 0), true, null, 2.5);
            data.Lines.Add("OL1", line);

            ReportData read = ReportData.Create(data.ToArray());

            Assert.Equal(1.5, read.Plant.Common.FindByKey("Mwaste").AVG);
            Assert.True(read.Plant.Common.FindByKey("Mwaste").IsSDNull());
            Assert.Equal(new DateTime(2020, 1, 1), read.Plant.Period.FindByKey("Observed").FirstDay);
            Assert.Equal(2.5, read.Lines["OL1"].CalcResultNldr.GetValue("Mwaste", 0));
            Assert.True(double.IsNaN(read.Lines["OL1"].CalcResultNldr.GetValue("mwaste", 0)));
            Assert.Equal(42, read.CalcTime);
        }

        [Fact]
        public void PlantDataLookupsCompareKeysExactly()
        {
            var doc = new PlantData();
            Guid plant = Guid.NewGuid();
            doc.Property.AddPlantProperty("@ParamVersion", plant, true, false, true, "Version", 3, "System.Int32", "", true, false, "", 0, int.MaxValue, "");
            var param = doc.Param.NewParamRow();
            param.ParamKey = "Mslu";
            param.ComponentId = 2;
            doc.Param.AddParamRow(param);
            var value = doc.RecValue.NewRecValueRow();
            value.ParamKey = "Mslu";
            value.ComponentId = 2;
            value.RecDate = new DateTime(2020, 1, 1);
            doc.RecValue.AddRecValueRow(value);

            Assert.Equal(3, doc.Property.GetByPlantKey(plant, "@ParamVersion").GetTypedValue());
            Assert.Null(doc.Property.GetByPlantKey(Guid.NewGuid(), "@ParamVersion"));
            Assert.Same(param, doc.Param.FindByPrimaryKeys("Mslu", 2));
            Assert.Null(doc.Param.FindByPrimaryKeys("mslu", 2));
            Assert.Null(doc.Param.FindByPrimaryKeys("Mslu", 1));
            Assert.Same(value, doc.RecValue.FindByPrimaryKeys("Mslu", 2, new DateTime(2020, 1, 1)));
            Assert.Null(doc.RecValue.FindByPrimaryKeys("Mslu", 2, new DateTime(2020, 1, 2)));
            Assert.Equal(new[] { value }, param.GetRecValueRows());
        }

        [Fact]
        public void FindByLoginNameNeedsTheRightPassword()
        {
            var perms = new PermissionData();
            var user = perms.User.NewUserRow();
            user.UserGuid = Guid.NewGuid();
            user.LoginName = "admin";
            user["Password"] = "secret";
            perms.User.AddUserRow(user);

            Assert.Same(user, perms.User.FindByLoginName("admin", "secret"));
            Assert.Null(perms.User.FindByLoginName("admin", "wrong"));
            Assert.Null(perms.User.FindByLoginName("other", "secret"));
        }

        [Fact]
        public void ReportPackDataSurvivesBinaryFormatter()
        {
            var pack = new ReportPackData();
            var row = pack.ReportPack.AddReportPackRow(0, new DateTime(2020, 1, 1), new DateTime(2020, 2, 1), null);
            pack.UserInput.AddUserInputRow(row, "Mwaste", 2, new DateTime(2020, 1, 5), 1.5, 0.0);
            var stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, pack);
            stream.Position = 0;

            var read = ((ReportPackData)new BinaryFormatter().Deserialize(stream)).ConvertToCurrentVersion();

            Assert.Equal(1.5, read.ReportPack[0].GetUserInputRows()[0].NumValue);
        }
    }
}
