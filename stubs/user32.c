/* Stand-in for the Windows user32.dll. X11 has no bitmap scaling to switch off, so the
   process counts as DPI aware already. */
int SetProcessDPIAware(void)
{
    return 1;
}
