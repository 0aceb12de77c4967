namespace War.Script
{
    /// <summary>
    /// Login result for the game: code 0 success, 1 cancelled, 2 failed.
    /// </summary>
    public delegate void LoginAction(int code, string msg, string token, string userId, string openInfo);

    /// <summary>
    /// Binding result for the game: code 0 bound, 1 already bound, 2 failed.
    /// </summary>
    public delegate void BindAction(bool success, int code, string msg, string data);
}
