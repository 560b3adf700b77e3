/*
 * User data-access contract. SignIn takes a User and returns one, and the example program treats a
 * null result as a failed sign-in. Passwords change through EditPassword, apart from Edit.
 */
using CORE.Domain.Entities;
using System.Collections.Generic;

namespace CORE.Domain.Interfaces.Repositories
{
    public interface IUserRepository
    {
        User SignIn(User user);
        User GetById(int idUser);
        List<User> Get();
        List<User> Get(User user);
        int Create(User user);
        void Edit(User user);
        void EditPassword(User user);
        User ValidateCreate(User user);
        User ValidateEdit(User user);
        void Delete(User user);
    }
}
