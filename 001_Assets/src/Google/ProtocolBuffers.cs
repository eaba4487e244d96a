namespace Google.ProtocolBuffers
{
}
