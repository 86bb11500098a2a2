namespace ZALNERIA
{
    /// <summary>
    /// One entry of the support type combo: supportType is the SupportType ordinal (the combo's
    /// value path, negative for "none") and name its caption.
    /// </summary>
    public class SupportView
    {
        public int supportType { get; set; }
        public string name { get; set; }

        public SupportView(int type, string n)
        {
            supportType = type;
            name = n;
        }
    }
}
