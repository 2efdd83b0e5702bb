using UnityEngine;

/// <summary>
/// The iOS options dialog. The game shows the PC dialog on every platform (InGameMainMenu), so
/// this one only fills the menu's field.
/// </summary>
public class InGameOptionsDialogIOS : Window
{
}
