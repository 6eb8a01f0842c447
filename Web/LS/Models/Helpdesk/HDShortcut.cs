namespace LS.Models.Helpdesk
{
    /// <summary>A helpdesk keyboard shortcut: the key code and which action it starts (htblshortcuts).</summary>
    public class HDShortcut
    {
        public int ShortcutID { get; set; }
        public string Code { get; set; }
    }
}
