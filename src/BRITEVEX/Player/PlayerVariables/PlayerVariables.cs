// Imported by ModalController.12; the card types it uses (CardType, PlayerCardType) are global.
namespace BRITEVEX.Player.PlayerVariables { }
