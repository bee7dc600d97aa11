namespace DatabaseComponents
{
    /// <summary>
    /// One order's information, as OrdersAccess.GetInfo fills it and OrdersAccess.OrderUpdate
    /// sends it back
    /// </summary>
    public struct OrderInfo
    {
        public int OrderID;
        public decimal TotalAmount;
        public string DateCreated;
        public string DateShipped;
        public bool Verified;
        public bool Completed;
        public bool Canceled;
        public string Comments;
        public int CustomerID;
        public string ContactName;
        public string ShipPingAddress;
        public string City;
        public string State;
        public string PostalCode;
        public string Country;
        public string Phone;
        public string CustomerEmail;
    }
}
