namespace ALDARO.GrabBag
{
    /// <summary>
    /// An object that PrototypeFactory can hand out copies of.
    /// </summary>
    public interface IPrototype<T>
    {
        T Clone();
    }
}
