// Stand-in for the game server's web inquiry (the option page's inquiry form): each user's inquiries are kept.
using System;
using System.Collections.Generic;

public sealed partial class UserState
{
    public List<Dictionary<string, string>> Inquiries { get; set; } = new List<Dictionary<string, string>>();
}

public sealed partial class GameServer
{
    // {email, category, content}: kept with the time it came; an empty content is refused.
    private object Inquiry(Dictionary<string, string> form)
    {
        if (string.IsNullOrEmpty(form["content"])) throw new ServerError(400, "お問い合わせ内容がありません。");
        User(form).Inquiries.Add(new Dictionary<string, string> { { "email", form["email"] }, { "category", form["category"] }, { "content", form["content"] }, { "date", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") } });
        return null;
    }
}
