namespace SYREDOR.Forms.ValidatingClasses
{
    /// <summary>
    /// Input rule of a field. IsValidKey returns true for a key to block.
    /// </summary>
    public interface IValidatingRule
    {
        object Parse(string value);
        object Min { get; }
        object Max { get; }
        bool IsValid(string value);
        bool IsValidKey(char key);
        string ErrorMessage { get; }
    }

    public interface IValidatingRule<T> : IValidatingRule
    {
        new T Parse(string value);
        new T Min { get; }
        new T Max { get; }
        bool IsValid(T value);
    }
}
