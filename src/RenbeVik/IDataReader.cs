/*
 * A disposable reader that fills an array supplied by the caller on each call and reports the
 * result as a bool.
 */
using System;

namespace RenbeVik
{
    public interface IDataReader<T> : IDisposable
    {
        bool Read(T[] buffer);
    }
}
