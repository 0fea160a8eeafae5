/// <summary>
/// Distinguishes folder entries from file entries in a menu listing.
/// </summary>
public enum MenuItemType {
    Folder,
    File,
}
