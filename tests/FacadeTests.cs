/*
 * Tests the facade layer without the client: loading the demo plant document and a new one from
 * the template, logon and licence handling of Permissions, saving the security file, the
 * calculator's data check and the module manager's processor lookup. Licensed builds a fully
 * granted in-memory permission set and installs it as Permissions.Current; ClientDataTests uses it
 * and DemoPlant too. Tests that change the shipped security file work on a temporary copy, and a
 * mocked data source, swapped in through TestEnv.WithDataSource, feeds a changed copy of the demo
 * document back to the loader.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Jaldeto.Common;
using Jaldeto.DataAccess;
using Jaldeto.Facade;
using Jaldeto.Facade.Calculation;
using Jaldeto.Facade.ImportExport;
using Moq;
using Xunit;

namespace Jaldeto.Tests
{
    /// <summary>
    /// The collection name is shared with ClientDataTests, so xUnit runs both classes one test at a
    /// time.
    /// </summary>
    [Collection("Demo document")] // not in parallel: the facade opens Parameter.xls without sharing
    public class FacadeTests
    {
        /// <summary>
        /// Key of the demo plant document, also loaded by the client tests.
        /// </summary>
        internal static readonly Guid DemoPlant = new Guid("8B4D2A61-7C3E-4F59-A1D0-6E2B9C5F3A17");
        /// <summary>
        /// One-hour period whose last date is the timestamp of the value the missing-data check
        /// deletes.
        /// </summary>
        private static readonly Period Hour = new Period(new DateTime(2024, 3, 4, 8, 0, 0), new DateTime(2024, 3, 4, 9, 0, 0));

        // An in-memory licensed demo state (no file) with one user holding every right.
        internal static Permissions Licensed()
        {
            // A Permissions made without a file holds no users, so the group, rights and user are
            // built here.
            var perms = new Permissions();
            var group = perms.Data.Group.NewGroupRow();
            // Group 1 is the id the client tests use when they revoke tasks through
            // FindByGroupIdTask.
            group.GroupId = 1;
            perms.Data.Group.AddGroupRow(group);
            // Every task the permission list knows is granted to the group.
            foreach (string task in perms.GetPermissionList().Keys)
                perms.Data.Permission.AddPermissionRow(group, task, true);
            var user = perms.Data.User.NewUserRow();
            user.UserGuid = Guid.NewGuid();
            user.LoginName = "tester";
            perms.Data.User.AddUserRow(user);
            perms.Data.GroupMember.AddGroupMemberRow(user, group);
            // An expiration date that never passes keeps every right outside the grace-period
            // limits.
            perms.Plant.ExpirationDate = DateTime.MaxValue;
            // Logon of the new user with an empty password is asserted, so a failed setup stops
            // the test here.
            Assert.True(perms.Logon("tester", "", false));
            return Permissions.Current = perms;
        }

        private static string CopyOfShippedSec()
        {
            // A temporary copy keeps saving and other changes off the shipped file.
            string file = Path.Combine(TestEnv.NewTempDir(), "WipClient.sec");
            File.Copy(TestEnv.Bin("WipClient.sec"), file);
            return file;
        }

        private static bool[] Rights(Permissions perms)
        {
            // Reads, for each task name, the Permissions field of the same name, in the order of
            // the permission list.
            return perms.GetPermissionList().Keys.Select(task => TestEnv.Field<bool>(perms, task)).ToArray();
        }

        [Fact]
        public void DemoDocumentLoads()
        {
            var system = new PlantDocumentSystem(Licensed());

            PlantDocument doc = system.LoadPlantDocument(DemoPlant);

            Assert.Equal("Demo plant", system.GetPlantList()[DemoPlant].Name);
            Assert.Equal("OL1", doc.PlantOvenLines.Single().Key);
            // 3 × 144 × 13 = 5616 recorded values.
            Assert.Equal(3 * 144 * 13, doc.RecValue.Count);

            // a document of an older parameter template loads for a user without the edit right, brought up to date in memory
            doc.Param.FindByPrimaryKeys("cCH4gas", doc.PlantComponent.ComponentId)["SysUncertPercent"] = DBNull.Value;
            var source = new Mock<DataAccessBase>();
            // The mock's LoadDocument merges this changed demo document into the data being
            // loaded, so the following loads read it instead of the store.
            source.Setup(d => d.LoadDocument(It.IsAny<PlantData>(), DemoPlant)).Callback<PlantData, Guid>((data, key) => data.Merge(doc));
            // The edit right is revoked and applied, showing the update needs no edit right.
            Permissions.Current.Data.Permission.Single(p => p.Task == "editPlantDocs").Granted = false;
            Permissions.Current.ApplyPermissions();
            TestEnv.WithDataSource(source.Object, () =>
                Assert.False(system.LoadPlantDocument(DemoPlant).Param.FindByPrimaryKeys("cCH4gas", doc.PlantComponent.ComponentId).IsSysUncertPercentNull()));

            // stored settings bytes of another type make no object of it: the document gets the default settings
            var stream = new MemoryStream();
            // NotSettings serialises without trouble but is not the settings type the loader
            // expects.
            new BinaryFormatter().Serialize(stream, new NotSettings());
            doc.ThePlant.Settings = stream.ToArray();
            // The loaded document falls back to default settings, whose report pack is empty.
            TestEnv.WithDataSource(source.Object, () => Assert.Empty(system.LoadPlantDocument(DemoPlant).ReportPackData.ReportPack));
            // Made stays false, so the stored bytes were never deserialised into a NotSettings
            // object.
            Assert.False(NotSettings.Made);
        }

        [Serializable]
        private class NotSettings
        {
            /// <summary>
            /// Set only by the OnDeserialized callback, and static so the test can read it without
            /// the object.
            /// </summary>
            public static bool Made;

            [OnDeserialized]
            private void Deserialized(StreamingContext context) { Made = true; }
        }

        [Fact]
        public void NewDocumentIsMadeFromTheTemplate()
        {
            PlantDocument doc = new PlantDocumentSystem(Licensed()).CreateNewPlantDocument(Guid.NewGuid());

            OvenLine line = doc.PlantOvenLines.Single();
            // The template gives version 1, the contact property, plant and oven-line parameters,
            // one CSV import definition and 13 import references, with cCO2fg at path C14.
            Assert.Equal(1, doc.ParamTemplateVersion);
            Assert.NotNull(doc.Property.GetByPlantKey(doc.Key, "ContactEmail"));
            Assert.NotNull(doc.Param.FindByPrimaryKeys("cCH4gas", 1));
            Assert.NotNull(doc.Param.FindByPrimaryKeys("Mwastetot", line.ComponentId));
            Assert.Equal("Jaldeto.DataExchange.dll:Jaldeto.DataExchange.CsvImport", doc.ImportDefinition.Single().ImportDefType);
            Assert.Equal(13, doc.ImportRef.Count);
            Assert.Equal("C14", doc.ImportRef.Single(r => r.ParamKey == "cCO2fg").Path);
        }

        [Fact]
        public void LogonIsRefusedWithoutLicenceAndGrantedWithOne()
        {
            // The copy of the shipped security file is already past its expiration date.
            var unlicensed = new Permissions(CopyOfShippedSec());
            Assert.True(unlicensed.IsAppExpired());
            Assert.False(unlicensed.Logon("Admin", "", false));
            Assert.DoesNotContain(true, Rights(unlicensed));
            // Loading a document with no rights throws PermissionException.
            Assert.Throws<PermissionException>(() => new PlantDocumentSystem(unlicensed).LoadPlantDocument(DemoPlant));

            // the shipped users and groups, licensed in memory only
            var perms = new Permissions();
            // The shipped users and groups are merged into a set with no file, whose expiration
            // date is then moved to the maximum.
            perms.Data.Merge(unlicensed.Data);
            perms.Plant.ExpirationDate = DateTime.MaxValue;
            Assert.True(perms.Logon("Admin", "", false));
            Assert.DoesNotContain(false, Rights(perms));
            // JaldetoUtil may import recorded values but may not administer users.
            Assert.True(perms.Logon("JaldetoUtil", "", false));
            Assert.True(perms.ImportRecValues && !perms.AdminUsers);

            // after the expiration date, within the grace period, only five tasks keep their grant
            perms.Plant.ExpirationDate = DateTime.Now.AddDays(-1);
            perms.ApplyPermissions();
            // Loading documents keeps its grant; importing recorded values loses it.
            Assert.True(perms.LoadPlantDocs && !perms.ImportRecValues);
        }

        [Fact]
        public void PermissionsAreSavedAndReadBack()
        {
            string file = CopyOfShippedSec();
            var perms = new Permissions(file);
            // The Admin user's name is changed and saved, and a second Permissions on the same
            // file reads it back.
            perms.Data.User.Single(u => u.LoginName == "Admin").Name = "Chief";
            perms.Save();

            Assert.Equal("Chief", new Permissions(file).Data.User.Single(u => u.LoginName == "Admin").Name);
        }

        [Fact]
        public void CheckFailsOnMissingData()
        {
            PlantDocument doc = DataExchangeTests.Demo();
            OvenLine line = doc.PlantOvenLines[0];
            // The calculator is built from the demo document before the value is removed.
            var calc = new CompiledCalculator(doc, true);
            // Deleting the Vfg recorded value at the end of the hour leaves a gap the check must
            // report.
            doc.RecValue.FindByPrimaryKeys("Vfg", line.ComponentId, Hour.LastDate).Delete();

            CalcResult result = calc.Check(Hour, line, null);

            Assert.False(result.Success);
            // Exactly one message, naming Vfg.
            Assert.Equal("Vfg", result.Messages.Single().ParamKey);
            Assert.False(calc.Check(new Period(Hour.FirstDate.AddDays(-1), Hour.LastDate.AddDays(-1)), line, null).Success);
        }

        [Fact]
        public void ModuleManagerGivesNullForANonProcessor()
        {
            var manager = new ModuleManager();

            // An assembly:type name that resolves to a type which is no import processor gives
            // null.
            Assert.Null(manager.CreateImportProcessor("Jaldeto.Facade.dll:Jaldeto.Facade.ImportExport.ImportResult"));
            // A name without the file part before a colon throws ArgumentException.
            Assert.Throws<ArgumentException>(() => manager.CreateCalcExportProcessor("Jaldeto.Facade.ImportResult"));
        }
    }
}
