/* Stand-in for wininet.dll's InternetGetConnectedState (frmMain.Construction.cs), for Mono:
   answers connected over the LAN. Mapped by <dllmap dll="wininet.dll" target="libwininet.so"/>. */
#define INTERNET_CONNECTION_LAN 0x02

int InternetGetConnectedState(int *lpdwFlags, int dwReserved)
{
	*lpdwFlags = INTERNET_CONNECTION_LAN;
	return 1;
}
