/*
 * Stand-in for shell32.dll's SHGetFileInfo, which FormAbout calls for the program's icon. There is
 * no shell icon here: it returns 0, and FormAbout then shows the stock application icon. Mono
 * finds it as libshell32.so on LD_LIBRARY_PATH.
 */
void *SHGetFileInfo(const char *path, unsigned int attributes, void *info, unsigned int size, unsigned int flags)
{
    return 0;
}
