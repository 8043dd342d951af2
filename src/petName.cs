/// <summary>
/// PlayerPrefs key of a pet's level: ((petName)id).ToString(). Every id 0..9 has a name, and the
/// names differ from PetLevel's, so the level and experience keys never collide.
/// </summary>
public enum petName
{
    pet0,
    huli,
    emo,
    mao,
    lion,
    zhu,
    gou,
    xiongmao,
    tuzi,
    pet9
}
