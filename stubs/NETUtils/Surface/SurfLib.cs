// Stand-in for the host's NETUtils library: surface-library namespace the ToGround editor imports (nothing in it is called).
namespace NETUtils.SurfLib { }
