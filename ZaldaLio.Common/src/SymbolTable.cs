/// <summary>
/// Holds one static, process-wide dictionary mapping string names to integer indexes.
/// </summary>
internal class SymbolTable {
    internal static System.Collections.Generic.Dictionary<string,int> IndexByName;
}
