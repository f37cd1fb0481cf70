// Stand-in for the Fyber ad plugin's JSON namespace, which FyberPlugin/fyberplugin-json.cs imports
// and does not use.
namespace FyberLitJson { }
