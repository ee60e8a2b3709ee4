/*
 * Stand-in for Windows' user32.dll (RegisterWindowMessage and PostMessage only), built by
 * src/RSSReader/RSSReader.csproj into libuser32.so beside RSSReader.exe, where Mono's
 * DllImport("user32") looks for it.
 */
#include <string.h>
#include <stdlib.h>

#define FIRST_REGISTERED_MESSAGE 0xC000

static char **_Names = NULL;
static int _Count = 0;

/* Gives each distinct name its own id from 0xC000 up, the same id each time for the same name. */
int RegisterWindowMessage(const char *name)
{
    int index;
    for (index = 0; index < _Count; index++)
    {
        if (strcmp(_Names[index], name) == 0)
        {
            return FIRST_REGISTERED_MESSAGE + index;
        }
    }
    _Names = realloc(_Names, (_Count + 1) * sizeof(char *));
    _Names[_Count] = strdup(name);
    return FIRST_REGISTERED_MESSAGE + _Count++;
}

/* There is no window system to post to: the message is not posted. */
int PostMessage(void *hwnd, int msg, void *wparam, void *lparam)
{
    return 0;
}
