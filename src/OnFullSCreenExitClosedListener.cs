/// <summary>
/// Told when the native side closes the full-screen ad shown with the exit popup.
/// </summary>
public delegate void OnFullSCreenExitClosedListener();
