/// <summary>
/// View binding: bind to an Entitas entity; unbind, optionally immediately, false by default.
/// </summary>
public interface IViewController {
    void BindEntity(Entitas.Entity bindEntity);
    void UnbindEntity(bool isImmediately = false);
}
