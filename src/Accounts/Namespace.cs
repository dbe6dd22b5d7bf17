// A namespace that ModalController.IntroKitsAndFriendlies imports; none of the types it uses lives
// in it.
namespace Accounts { }
