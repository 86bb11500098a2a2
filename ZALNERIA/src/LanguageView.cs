namespace ZALNERIA
{
    /// <summary>
    /// One entry of the languages menu: the language ID and its name.
    /// </summary>
    public class LanguageView
    {
        public int ID { get; set; }
        public string name { get; set; }

        public LanguageView(int i, string n)
        {
            ID = i;
            name = n;
        }
    }
}
