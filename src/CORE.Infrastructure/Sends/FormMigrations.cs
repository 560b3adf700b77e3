/*
 * Stages six active screen entries, ids 1 to 6, each with a name, a Portuguese description and an
 * icon class, when the FORM table is empty. ProfileXFormMigrations grants profile 1 access to
 * these same ids.
 */
using CORE.Domain.Entities;
using System.Data.Entity.Migrations;
using System.Linq;

namespace CORE.Infrastructure.Sends
{
    public class FormMigrations
    {
        public static void AddOrUpdate(DBCore context)
        {
            // The guard covers the whole method. Once any form row exists, none of the entries
            // below is staged, so an entry added to this list never reaches a database that
            // already has forms.
            if (context.FORM.Any()) return;
            // With no key expression, AddOrUpdate matches on the primary key, queries for an
            // existing row and marks the entry as added or modified. Nothing is written until the
            // caller calls SaveChanges.
            context.FORM.AddOrUpdate(new Form[]
            {
                new Form
                {
                    // Only this entry sets ProfileXForm to null explicitly; the other five do not
                    // set it.
                    IdForm = 1,
                    Name = "User",
                    FlActive = true,
                    Descricao = "Usuário",
                    Icon = "fa fa-user",
                    ProfileXForm = null
                }
            });
            context.FORM.AddOrUpdate(new Form[]
            {
                new Form
                {
                    IdForm = 2,
                    Name = "Profile",
                    FlActive = true,
                    Descricao = "Perfil",
                    Icon = "fa fa-address-card"
                }
            });
            context.FORM.AddOrUpdate(new Form[]
            {
                new Form
                {
                    IdForm = 3,
                    Name = "Form",
                    FlActive = true,
                    Descricao = "Tela",
                    Icon = "fa fa-television"
                }
            });
            context.FORM.AddOrUpdate(new Form[]
            {
                new Form
                {
                    IdForm = 4,
                    Name = "ProfileForm",
                    FlActive = true,
                    Descricao = "Acesso",
                    Icon = "fa fa-unlock"
                }
            });
            context.FORM.AddOrUpdate(new Form[]
            {
                new Form
                {
                    IdForm = 5,
                    Name = "Customer",
                    FlActive = true,
                    Descricao = "Cliente",
                    Icon = "fa fa-users"
                }
            });
            context.FORM.AddOrUpdate(new Form[]
            {
                new Form
                {
                    IdForm = 6,
                    Name = "Configuration",
                    FlActive = true,
                    Descricao = "Configuração do Sistema",
                    Icon = "fa fa-cogs"
                }
            });
        }
    }
}
