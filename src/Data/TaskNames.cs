/*
 * Normalize treats null as empty, then trims and upper-cases invariantly; Same compares two
 * normalized names ordinally, so null, blank and spaces count alike.
 */
using System;

namespace PriteMex.Data
{
    // People's names as the tasks keep them: trimmed and upper case, so two spellings of one name compare alike.
    public static class TaskNames
    {
        public static string Normalize(string name)
        {
            return (name ?? "").Trim().ToUpperInvariant();
        }

        public static bool Same(string a, string b)
        {
            return string.Equals(Normalize(a), Normalize(b), StringComparison.Ordinal);
        }
    }
}
