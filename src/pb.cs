// Declares namespace pb: GameBeginWindow.cs imports it (using pb;) but uses nothing from it.
namespace pb { }
