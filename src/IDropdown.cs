/// <summary>
/// A dropdown that its elements report the chosen index to.
/// </summary>
public interface IDropdown {
    void OnChange(int value);
}
