/* Stand-in for Windows' user32.dll, for running under Mono on Linux. The X server and its window
 * manager take the place of Windows: Show() has already brought the window up. */
int SetForegroundWindow(void *window)
{
	return 1;
}
