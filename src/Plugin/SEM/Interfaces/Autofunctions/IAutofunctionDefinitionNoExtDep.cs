namespace Plugin.SEM.Interfaces.Autofunctions
{
    public interface IAutofunctionDefinitionNoExtDep
    {
        IAutofunctionDescription AutofunctionDescription { get; }
    }

    /// <summary>
    /// Names an autofunction: the class that runs it, its name and its type.
    /// </summary>
    public interface IAutofunctionDescription
    {
        string ClassName { get; }
        string Name { get; }
        string Type { get; }
    }
}
