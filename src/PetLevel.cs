/// <summary>
/// PlayerPrefs key of a pet's experience: ((PetLevel)id).ToString(). Every id 0..9 has a name, and
/// the names differ from petName's, so the level and experience keys never collide.
/// </summary>
public enum PetLevel
{
    pet0Exp,
    huliExp,
    emoExp,
    maoExp,
    lionExp,
    zhuExp,
    gouExp,
    xiongmaoExp,
    tuziExp,
    pet9Exp
}
