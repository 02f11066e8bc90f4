/* Stand-in for Windows' dwmapi.dll (desktop window manager) under Mono on X11, where there is no
   compositor to ask: DwmGetWindowAttribute always fails, so KyForm's capture falls back to Bounds. */
int DwmGetWindowAttribute(void *hwnd, int attr, void *value, int size) { return -2147467259; /* E_FAIL */ }
