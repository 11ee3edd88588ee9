/// <summary>
/// One config row; ReadItem fills the fields from the current row of the tab file.
/// </summary>
public interface ITabItem
{
    bool ReadItem(TabFile tf);
}
