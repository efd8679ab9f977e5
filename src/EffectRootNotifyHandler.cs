/// <summary>
/// Event handler signature with a sender and a System.EventArgs argument.
/// </summary>
public delegate void EffectRootNotifyHandler(object sender, System.EventArgs e);
