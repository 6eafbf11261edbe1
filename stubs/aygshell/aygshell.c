/* Stand-in for the phone's aygshell.dll: the shell's extra controls need no set-up here. */
int SHInitExtraControls(void)
{
	return 1;
}
