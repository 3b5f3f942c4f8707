// The namespace that AccountData, AccountPreferences, Dist, Particle_Data and Particle_Generator_Data import.
namespace RPG.Objects
{
}
