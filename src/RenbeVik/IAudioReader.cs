namespace RenbeVik
{
    /// <summary>
    /// A data reader of T that also describes the audio it reads.
    /// </summary>
    public interface IAudioReader<T> : IDataReader<T>, IAudioDesc
    {
    }
}
