/* Stand-in for the Windows shell's SHChangeNotify (shell32.dll), built into libshell32.so beside
   the installer so that its DllImport resolves under mono. There is no shell cache to refresh. */
void SHChangeNotify(unsigned int wEventId, unsigned int uFlags, void *dwItem1, void *dwItem2)
{
}
