/// <summary>
/// A menu opened with Show and closed with Hide; shown implementations toggle their GameObject.
/// </summary>
public interface IMenu
{
    void Show();
    void Hide();
}
