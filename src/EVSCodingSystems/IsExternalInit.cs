namespace System.Runtime.CompilerServices;

// For records on net48.
static class IsExternalInit;
