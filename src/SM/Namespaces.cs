// Namespaces that ModalController.ArenasAndInfoModals, ModalController.PlayerAndShopModals and
// PlayerModal import; none of the types those files use fits them.
namespace SM.TutorialManager { }
namespace SM.SMCMS { }
namespace SM.Match.MatchVariables { }
namespace SM.Club.ClubVariables { }
namespace SM.Club.ClubFunctions { }
namespace SM.Event.EventVariables { }
namespace SM.Event.EventFunctions { }
namespace SM.Gameplay.GameplayVariables { }
namespace SM.Gameplay.GameplayFunctions { }
