// A namespace that ModalController.2 imports; none of the types it uses lives in it.
namespace Accounts { }
