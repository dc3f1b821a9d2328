/// <summary>
/// DeviceChannel subtype that adds nothing to its base behavior.
/// </summary>
public unsafe class SecondaryChannel : DeviceChannel {
}
