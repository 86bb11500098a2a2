using System.Collections.Generic;

namespace CommonData
{
    /// <summary>
    /// The modules of the suite. The value is the module's program_ID in Program_Settings and the
    /// name gives its "&lt;name&gt;_abilitation" column in Languages.
    /// </summary>
    public enum ProgramType
    {
        ACP = 1,
        ZALNERIA = 2,
        ZALDETIX = 3,
        REB = 4,
        ETICS = 5,
        MI = 6
    }

    /// <summary>
    /// What a module needs from the launcher database: its Program_Settings row and languages.
    /// Images are empty arrays when not set.
    /// </summary>
    public class ProgramData
    {
        public ProgramType Module { get; set; }
        public int ID { get; set; }
        public string Name { get; set; }
        public byte[] ButtonLogo { get; set; }
        public byte[] Logo { get; set; }
        public byte[] Splash { get; set; }
        public byte[] Intro { get; set; }
        public byte[] Icon { get; set; }
        public byte[] PrintLogo { get; set; }
        public List<Language> languages { get; set; }
    }
}
