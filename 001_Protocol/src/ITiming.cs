/*
 * Runs and stops float-yielding coroutines, and gives the Next float value.
 */
using System.Collections.Generic;

public interface ITiming
{
    float Next();
    IEnumerator<float> StartCoroutine(IEnumerator<float> routine);
    void StopCoroutine(IEnumerator<float> routine);
}
