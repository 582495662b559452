namespace CallaLio.UtilityClasses
{
    /// <summary>Shows (true) or hides (false) a table's menu.</summary>
    public delegate void GlobalMenunDelegate(bool IsShow);

    /// <summary>An action of the table's menu ("STANDUP", ...) with its value.</summary>
    public delegate void ActionControlDelegate(string Action, int Value);

    public delegate void ExitTable();

    public delegate void TopUp();

    public delegate void Calltime();

    public delegate void OnSitOut();

    public delegate void OnHostPrivilege();
}
