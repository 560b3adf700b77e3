/*
 * Stores and queries User rows through the shared DBCore context, including a sign-in lookup that
 * loads the user's profile and its form permissions. Create and both edits clear the Profile
 * navigation before saving, and they turn entity validation failures into one Exception whose
 * message joins all the validation errors. The Validate methods find a conflicting user by login,
 * email or document.
 */
using CORE.Domain.Entities;
using CORE.Domain.Interfaces.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data.Entity;
using System.Data.Entity.Validation;

namespace CORE.Infrastructure.Repositories
{
    public class UserRepository : IUserRepository
    {
        DBCore _context;

        public UserRepository(DBCore context)
        {
            _context = context;
        }

        /// <summary>
        /// Looks up an active user with an active profile by Login alone and loads the profile and
        /// its form links; the password is not compared here. Returns null when no user matches.
        /// </summary>
        public User SignIn(User user)
        {
            _context.Configuration.LazyLoadingEnabled = true;

            User signedIn = _context.USER.Include(x => x.Profile).Include(x => x.Profile.ProfileXForm)
                .FirstOrDefault(x => x.Login == user.Login && x.FlActive == true && x.Profile.FlActive == true);

            // When the loaded profile carries an IdProfile of zero, the profile is read again by
            // the user's IdProfile, with each link's Form included.
            if (signedIn != null && signedIn.Profile != null && signedIn.Profile.IdProfile == 0)
            {
                signedIn.Profile = _context.PROFILE.Include("ProfileXForm.Form").FirstOrDefault(x => x.IdProfile == signedIn.IdProfile);
            }

            return signedIn;
        }

        public User GetById(int idUser)
        {
            // AsNoTracking returns an entity the context does not track, so changes made to it are
            // not saved by SaveChanges.
            return _context.USER.AsNoTracking().FirstOrDefault(x => x.IdUser == idUser);
        }

        public List<User> Get()
        {
            return _context.USER.Where(x => x.FlActive == true).ToList();
        }
        
        /// <summary>
        /// Each set filter field narrows the query: FlActive and Gender when not null, ids when
        /// above zero, and the text fields by substring. For example, Name "ana" with IdProfile 2
        /// returns the users of profile 2 whose names contain "ana".
        /// </summary>
        public List<User> Get(User user)
        {
            _context.Configuration.LazyLoadingEnabled = true;

            var users = _context.USER.Include(x => x.Profile).AsQueryable();
            if (user.FlActive.HasValue)
            {
                users = users.Where(x => x.FlActive == user.FlActive);
            }
            if (user.IdUser > 0)
            {
                users = users.Where(x => x.IdUser == user.IdUser);
            } if (user.IdProfile > 0)
            {
                users = users.Where(x => x.IdProfile == user.IdProfile);
            } if (user.Gender != null)
            {
                users = users.Where(x => x.Gender == user.Gender);
            }
            if (!string.IsNullOrEmpty(user.Document))
            {
                users = users.Where(x => x.Document.Contains(user.Document));
            }if (!string.IsNullOrEmpty(user.Email))
            {
                users = users.Where(x => x.Email.Contains(user.Email));
            }if (!string.IsNullOrEmpty(user.Name))
            {
                users = users.Where(x => x.Name.Contains(user.Name));
            }if (!string.IsNullOrEmpty(user.Login))
            {
                users = users.Where(x => x.Login.Contains(user.Login));
            }if (!string.IsNullOrEmpty(user.Password))
            {
                users = users.Where(x => x.Password.Contains(user.Password));
            }

            return users.ToList();
        }

        public int Create(User user)
        {
            try
            {
                // Clearing the navigation keeps Add from also adding the profile object graph, so
                // the link is stored through IdProfile alone.
                user.Profile = null;               
                _context.USER.Add(user);
                _context.SaveChanges();
                return user.IdUser;
            }
            catch (DbEntityValidationException e)
            {
                var errorMessages = new List<string>();

                foreach (var eve in e.EntityValidationErrors)
                {
                    errorMessages.Add(string.Format("{0}: Entity of type \"{1}\" in state \"{2}\" has the following validation errors:",
                        DateTime.Now, eve.Entry.Entity.GetType().Name, eve.Entry.State));

                    foreach (var ve in eve.ValidationErrors)
                    {
                        errorMessages.Add(string.Format("- Property: \"{0}\", Error: \"{1}\"",
                            ve.PropertyName, ve.ErrorMessage));
                    }
                }

                // Each failing entity contributes a header line with the time, type and state,
                // followed by one line per property error. All lines are joined by commas into the
                // new exception's message, and the original exception is not kept as its inner
                // exception.
                throw new Exception(string.Join(",", errorMessages.ToArray()));
            }
        }

        public void EditPassword(User user)
        {
            try
            {
                // Only the password and audit fields change; if no user has this id, entity is
                // null and the next assignment throws.
                var entity = _context.USER.FirstOrDefault(x => x.IdUser == user.IdUser);
                entity.Profile = null;
                entity.Password = user.Password;
                entity.DateModified = user.DateModified;
                entity.UserModified = user.UserModified;
                _context.SaveChanges();
            }
            catch (DbEntityValidationException e)
            {
                var errorMessages = new List<string>();

                foreach (var eve in e.EntityValidationErrors)
                {
                    errorMessages.Add(string.Format("{0}: Entity of type \"{1}\" in state \"{2}\" has the following validation errors:",
                        DateTime.Now, eve.Entry.Entity.GetType().Name, eve.Entry.State));

                    foreach (var ve in eve.ValidationErrors)
                    {
                        errorMessages.Add(string.Format("- Property: \"{0}\", Error: \"{1}\"",
                            ve.PropertyName, ve.ErrorMessage));
                    }
                }

                throw new Exception(string.Join(",", errorMessages.ToArray()));
            }
        }

        public void Edit(User user)
        {
            try
            {
                var entity = _context.USER.FirstOrDefault(x => x.IdUser == user.IdUser);
                entity.Profile = null;
                entity.Birthday = user.Birthday;
                entity.Document = user.Document;
                entity.Email = user.Email;
                entity.Gender = user.Gender;
                entity.IdProfile = user.IdProfile;
                entity.Login = user.Login;
                entity.Name = user.Name;
                entity.Phone = user.Phone;
                entity.FlActive = user.FlActive;
                
                // The password is overwritten only when the submitted one equals the document with
                // dots and hyphens removed; otherwise the stored password stays. For example, the
                // document "123.456.789-00" gives "12345678900", so only that password value is
                // written.
                string password = user.Document.Replace(".", "").Replace("-", "");
                if (user.Password == password)
                {
                    entity.Password = user.Password;
                }
                entity.DateModified = user.DateModified;
                entity.UserModified = user.UserModified;
                _context.SaveChanges();
            }
            catch (DbEntityValidationException e)
            {
                var errorMessages = new List<string>();

                foreach (var eve in e.EntityValidationErrors)
                {
                    errorMessages.Add(string.Format("{0}: Entity of type \"{1}\" in state \"{2}\" has the following validation errors:",
                        DateTime.Now, eve.Entry.Entity.GetType().Name, eve.Entry.State));

                    foreach (var ve in eve.ValidationErrors)
                    {
                        errorMessages.Add(string.Format("- Property: \"{0}\", Error: \"{1}\"",
                            ve.PropertyName, ve.ErrorMessage));
                    }
                }

                throw new Exception(string.Join(",", errorMessages.ToArray()));
            }
        }

        public User ValidateEdit(User user)
        {
            // Finds another user with the same FlActive value who shares the login, the email or
            // the document; the user's own id is excluded.
            return _context.USER.Where(x => x.FlActive == user.FlActive && x.IdUser != user.IdUser && (x.Login == user.Login || x.Email == user.Email || x.Document == user.Document)).AsQueryable().FirstOrDefault();
        }

        public User ValidateCreate(User user)
        {
            // Same match as ValidateEdit, but without excluding any id.
            return _context.USER.Where(x => x.FlActive == user.FlActive && (x.Login == user.Login || x.Email == user.Email || x.Document == user.Document)).AsQueryable().FirstOrDefault();
        }

        public void Delete(User user)
        {
            // Marking the passed entity Deleted attaches it if it is untracked, such as one
            // returned by GetById, and SaveChanges then deletes it by key.
            _context.Entry(user).State = System.Data.Entity.EntityState.Deleted;
            _context.SaveChanges();
        }
    }
}
