/// <summary>
/// Tag strings must match tags defined in the project, or lookups by tag find nothing.
/// </summary>
public class Tags
{
    /**
    * The object is not tagged.
    */
    public const string UNTAGGED = "Untagged";

    /**
    * The tag is used to identify any game objects used as respawn points for players.
    */
    public const string RESPAWN = "Respawn";

    /**
    * The tag is used to identify any objects that mark the finish of a level.
    */
    public const string FINISH = "Finish";

    /**
    * The tag is used on objects that exist only in editor for e.g., testing purposes,
    * and are trimmed from the game build.
    */
    public const string EDITOR_ONLY = "EditorOnly";

    /**
    * The tag is automatically assigned to the camera, a central game object not
    * associated with any character or ship.
    */
    public const string MAIN_CAMERA = "MainCamera";

    /**
    * The tag is used for identifying the player.
    */
    public const string PLAYER = "Player";

    /**
    * The tag is used for identifying the GameController.
    */
    public const string GAME_CONTROLLER = "GameController";

    /**
    * The tag is used for identifying the ambient sound sources.
    */
    public const string ENVIR_SOUND = "EnvirSound";
}
