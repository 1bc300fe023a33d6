using System;

/// <summary>
/// An editor field of the config scene: shows a value (ParseValue), gives back what was entered
/// (GetCoreData) and checks it (ValidateData), calling ValidateAction when it changes.
/// </summary>
public interface IInputField
{
    Action ValidateAction { get; set; }
    void ValidateData();
    object GetCoreData();
    void ParseValue(object data, Type dataType);
}
