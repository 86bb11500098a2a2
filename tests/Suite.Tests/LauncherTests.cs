using System;
using System.Linq;
using CommonData;
using Launcher.Data;
using Xunit;

namespace Suite.Tests
{
    // LauncherData.Load reads launcherdb.sqlite from Helper.SQLiteUnpackDirectory (a static the
    // launcher sets), so these run in the collection of the other tests that set it.
    [Collection("Helper statics")]
    public class LauncherTests
    {
        private static LauncherData Load(string extraSql)
        {
            string folder = TestData.NewFolder();
            TestData.Build(folder, "launcherdb.sqlite", "launcherdb.sql");
            if (extraSql != null)
                TestData.Build(folder, "launcherdb.sqlite", sql: extraSql);
            Helper.Helper.SQLiteUnpackDirectory = folder;
            return new LauncherData();
        }

        [Fact]
        public void LoadsTheCompanyTheLicenceAndTheLicensedModule()
        {
            LauncherData data = Load("UPDATE Company SET name = 'Fixings Ltd', launcherName = 'Suite'; UPDATE Abilitation SET MUFabilitation = 1;"
                + "UPDATE Program_Settings SET buttonLogo = x'0102' WHERE programName = 'ZALNERIA';"
                + "INSERT INTO Languages (ID, Name, Code, ZALNERIA_abilitation) VALUES (2, 'Italiano', 'IT', 1), (3, 'Deutsch', 'DE', 0);");
            data.Load();

            Assert.Equal(1, data.ID);
            Assert.Equal("Fixings Ltd", data.Company);
            Assert.Equal("Suite", data.Name);
            Assert.Empty(data.Logo);
            Assert.True(data.AbilitationZALNERIA);
            Assert.False(data.AbilitationZALDETIX || data.AbilitationACP || data.AbilitationETICS || data.AbilitationREB || data.AbilitationMI);

            Assert.Equal(ProgramType.ZALNERIA, data.ZALNERIA.Module);
            Assert.Equal((int)ProgramType.ZALNERIA, data.ZALNERIA.ID);
            Assert.Equal("ZALNERIA", data.ZALNERIA.Name);
            Assert.Equal(new byte[] { 1, 2 }, data.ZALNERIA.ButtonLogo);
            Assert.Equal(new[] { "GB", "IT" }, data.ZALNERIA.languages.Select(l => l.Code));
            Assert.Null(data.ZALDETIX);
            Assert.Equal("ZALNERIA.dll", data.DllZALNERIA);
        }

        [Fact]
        public void EnabledModuleWithoutProgramSettingsStopsTheLoad()
        {
            LauncherData data = Load("UPDATE Abilitation SET ETICSabilitation = 1; DELETE FROM Program_Settings WHERE program_ID = 5;");

            Assert.ThrowsAny<Exception>(() => data.Load());
            Assert.Null(data.ETICS);
            Assert.Null(data.DllETICS);
        }

        [Fact]
        public void ShippedDatabaseLicensesNoModuleAndHoldsEnglishWords()
        {
            LauncherData data = Load(null);
            data.Load();

            Assert.False(data.AbilitationACP || data.AbilitationZALNERIA || data.AbilitationZALDETIX || data.AbilitationREB || data.AbilitationETICS || data.AbilitationMI);
            Assert.Null(data.ETICS);
            Assert.Equal("ETICS.dll", data.DllETICS);

            Language english = Assert.Single(Language.GetAll(Helper.Helper.SQLiteUnpackDirectory));
            Assert.Equal(1, english.ID);
            Assert.Equal("File", Helper.Helper.getWords("3"));
            Assert.Equal("Approval", Helper.Helper.getWords("0631"));
        }
    }
}
