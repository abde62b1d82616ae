namespace PelteRix.DAO.Contracts
{
    /// <summary>
    /// Contract of EmployeeLoginDAO, which holds no members; login storage is ILoginDAO.
    /// </summary>
    public interface IEmployeeLoginDAO
    {
    }
}
