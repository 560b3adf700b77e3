// The library's example: signs in with the login given and prints the user's profile and the forms it may open.
using System;
using CORE.Domain.Entities;
using CORE.Infrastructure;
using CORE.Infrastructure.Repositories;

class Program
{
    static int Main(string[] args)
    {
        var user = new UserRepository(new DBCore()).SignIn(new User { Login = args.Length > 0 ? args[0] : "Admin" });
        if (user == null)
        {
            Console.WriteLine("No active user with an active profile has that login.");
            return 1;
        }
        Console.WriteLine(user.Name + " (" + user.Login + "), profile " + user.Profile.Name);
        foreach (var access in user.Profile.ProfileXForm)
            if (access.FlActive)
                Console.WriteLine("  " + access.Form.Name + ": " + access.Form.Descricao + (access.FlSearch ? " search" : "")
                    + (access.FlCreate ? " create" : "") + (access.FlUpdate ? " update" : "") + (access.FlDelete ? " delete" : ""));
        return 0;
    }
}
