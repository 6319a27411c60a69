/*
 * Radio option contract whose one method turns selection on or off.
 */
using UnityEngine;

public interface IRadioOpt {
    void SetSelected(bool val);
}
