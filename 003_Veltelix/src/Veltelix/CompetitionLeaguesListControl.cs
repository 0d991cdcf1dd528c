/*
 * Overrides the league list's avatar step to load the current user's avatar into AvatarProperty
 * through Helper.LoadUserAvatar.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;


namespace Veltelix
{
    public class CompetitionLeaguesListControl : global::CompetitionLeaguesListControl
    {
        public CompetitionLeaguesListControl( CompetitionLeagueType selectedLeague ) 
            : base( selectedLeague )
        {
        }

        protected override void SetPlayerAvatar()
        {
            Helper.LoadUserAvatar( CoreBase.Game.User.Avatar, AvatarProperty );
        }
    }
}
