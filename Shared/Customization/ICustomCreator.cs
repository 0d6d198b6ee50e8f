namespace Shared.Customization
{
    /// <summary>
    /// Takes a new header through the brand's own steps and hands it to HeaderCreated.
    /// </summary>
    public interface ICustomCreator
    {
        Delegates.Delegates.OnHeaderCreatedDelegate HeaderCreated { get; set; }

        void Next();
    }
}
