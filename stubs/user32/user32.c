/* Stand-in for the two Windows user32 calls the program's FormExtensions makes (GetSystemMenu,
   EnableMenuItem), which Mono on X11 lacks. There is no system menu under X11: the window handle
   serves as the menu handle, and only the last state given to an item is kept, so EnableMenuItem
   can return the previous one as Windows does. */
#include <stddef.h>

#define ITEMS 64

static struct { void *menu; unsigned item; unsigned state; } items[ITEMS];

void *GetSystemMenu(void *hWnd, int bRevert)
{
    return hWnd;
}

int EnableMenuItem(void *hMenu, unsigned itemId, unsigned uEnable)
{
    int i, free = -1;
    unsigned previous;

    for (i = 0; i < ITEMS; i++) {
        if (items[i].menu == hMenu && items[i].item == itemId) {
            previous = items[i].state;
            items[i].state = uEnable;
            return (int)previous;
        }
        if (items[i].menu == NULL && free < 0)
            free = i;
    }
    /* An item not seen before counts as enabled (0) */
    if (free >= 0) {
        items[free].menu = hMenu;
        items[free].item = itemId;
        items[free].state = uEnable;
    }
    return 0;
}
