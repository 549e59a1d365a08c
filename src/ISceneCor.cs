/*
 * Exposes a scene step as an IEnumerator, runnable as a Unity coroutine.
 */
using System.Collections;

public interface ISceneCor
{
    IEnumerator Worker();
}
