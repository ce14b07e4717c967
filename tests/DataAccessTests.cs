using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ICSharpCode.SharpZipLib.GZip;
using Jaldeto.Common;
using Jaldeto.DataAccess;
using Moq;
using Xunit;

namespace Jaldeto.Tests
{
    public class DataAccessTests
    {
        /// <summary>
        /// Each test run uses a fresh plant key.
        /// </summary>
        private static readonly Guid Plant = Guid.NewGuid();

        private static DateTime Day(int day, int hour = 0)
        {
            return new DateTime(2020, 1, day, hour, 0, 0);
        }

        // A gzip XML plant file with one named plant and values on day 1, 2, 2 at noon and 3.
        private static DataAccessBase OpenFile()
        {
            var data = new PlantData();
            var plant = data.Plant.NewPlantRow();
            plant.PlantGuid = Plant;
            data.Plant.AddPlantRow(plant);
            data.Property.AddPlantProperty("Name", Plant, true, false, false, "Name", "Plant A", "System.String", "", true, false, "", 0, 100, "");
            foreach (DateTime date in new[] { Day(1), Day(2), Day(2, 12), Day(3) })
                data.RecValue.Rows.Add(null, "Temp", 2, date, null, null, 1.0);
            string file = Path.GetTempFileName();
            // The file data source reads gzip-compressed XML.
            using (var stream = new GZipOutputStream(File.Create(file)))
                data.WriteXml(stream);
            return DataAccessBase.GetDataAccessLayer(new DataSourcePath(DataSourceType.DataFile, file));
        }

        [Fact]
        public void FileSourceListsPlantsAndReadsADateRange()
        {
            DataAccessBase da = OpenFile();

            Assert.Equal("Plant A", da.GetPlantList()[Plant].Name);
            var values = da.LoadRecordedValues(Plant, Day(1), Day(2), ValueBase.Tick);
            // Both bounds are inclusive, but noon on day 2 lies after the end, so it is left out.
            Assert.Equal(new[] { Day(1), Day(2) }, values.Select(r => r.RecDate).OrderBy(d => d));
            // The file source serves only tick values; a daily base throws.
            Assert.Throws<NotSupportedException>(() => da.LoadRecordedValues(Plant, Day(1), Day(2), ValueBase.Tday));
        }

        [Fact]
        public void FileSourceSavesRecordedValuesAsUpsert()
        {
            DataAccessBase da = OpenFile();
            var table = new PlantData.RecValueDataTable();
            table.Rows.Add(null, "Temp", 2, Day(1), null, null, 5.0);
            table.Rows.Add(null, "Temp", 2, Day(4), null, null, 7.0);

            // Day 1 exists already and is updated to 5; day 4 is new and inserted, which makes 4 +
            // 1 = 5 rows.
            da.SaveRecordedValues(Plant, table);

            var values = da.LoadRecordedValues(Plant, Day(1), Day(9), ValueBase.Tick);
            Assert.Equal(5, values.Count);
            Assert.Equal(5.0, values.FindByPrimaryKeys("Temp", 2, Day(1)).NumValue);
            Assert.Equal(7.0, values.FindByPrimaryKeys("Temp", 2, Day(4)).NumValue);
        }

        [Fact]
        public void WrongDatabaseVersionIsRefused()
        {
            var da = new Mock<DataAccessBase>();
            // The method keeps its spelling QueryDbVesion; version "1.1" must be refused.
            da.Setup(d => d.QueryDbVesion()).Returns(new DbVersionInfo("1.1"));
            MethodInfo check = typeof(DataAccessBase).GetMethod("CheckDbVersion", BindingFlags.NonPublic | BindingFlags.Static);

            // Invoke wraps the thrown exception in TargetInvocationException, so the real type is
            // checked on InnerException.
            var ex = Assert.Throws<TargetInvocationException>(() => check.Invoke(null, new object[] { da.Object }));
            Assert.IsType<ApplicationException>(ex.InnerException);
        }
    }
}
