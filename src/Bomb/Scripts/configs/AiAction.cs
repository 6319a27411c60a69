namespace Bomb.Scripts.configs {
public enum AiAction {
    /// <summary>
    /// A second attack clip, after TroopActDefines' Idle, Walk, Attack and Die (0 to 3).
    /// </summary>
    Attack2 = 4,
};

}
