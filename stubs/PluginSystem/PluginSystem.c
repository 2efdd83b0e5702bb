/* Stand-in for the native window plug-in that Game.cs imports: a window that is never minimised
   and that records the full-screen flag it is given. Built by PluginSystem.targets. */
#include <stdbool.h>

static bool s_fullscreen = false;

void PluginSystem_Initialize(void) { s_fullscreen = false; }

bool PluginSystem_IsMinimized(void) { return false; }

void PluginSystem_SetFullscreen(bool fullscreen) { s_fullscreen = fullscreen; }
