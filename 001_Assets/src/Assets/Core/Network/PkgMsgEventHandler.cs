namespace Assets.Core.Network
{
    /// <summary>
    /// Receives one whole message, header included, from index 0; msgLen is its length.
    /// </summary>
    public delegate void PkgMsgEventHandler(ref byte[] data, int msgLen);
}
