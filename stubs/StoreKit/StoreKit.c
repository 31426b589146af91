/* Stand-in for the device's native store plugin, built as lib__Internal.so so that .NET finds IAPHelper's
   [DllImport("__Internal")] calls off an iPhone. It plays an unpaid device with nothing bought: there are
   no stored purchases to remove and none to restore, so both calls find nothing to act on and return. */

void _RemoveAllProductIDsFromKeyChain(void)
{
}

void _RestoreAllPreviousPurchased(void)
{
}
