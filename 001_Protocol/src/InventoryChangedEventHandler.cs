/// <summary>
/// Handler shape for inventory change events: a sender and InventoryChangedEventArgs.
/// </summary>
public delegate void InventoryChangedEventHandler(object sender, InventoryChangedEventArgs e);
