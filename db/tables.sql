-- The shop's tables and a small sample catalog with a few orders (nothing in the library
-- creates orders). Loaded afresh by stubs/start.sh; procedures.sql follows it.

CREATE TABLE Category (
  CategoryID INT AUTO_INCREMENT PRIMARY KEY,
  CategoryName VARCHAR(50) NOT NULL,
  Description VARCHAR(1000)
);

CREATE TABLE Manufacturer (
  ManufacturerID INT AUTO_INCREMENT PRIMARY KEY,
  ManufacturerName VARCHAR(50) NOT NULL,
  Description VARCHAR(1000)
);

CREATE TABLE Product (
  ProductID INT AUTO_INCREMENT PRIMARY KEY,
  ManufacturerID INT NOT NULL,
  CategoryID INT NOT NULL,
  ProductName VARCHAR(100) NOT NULL,
  Description TEXT NOT NULL,
  Thumbnail VARCHAR(50),
  Image VARCHAR(50),
  UnitPrice DECIMAL(10,2) NOT NULL,
  UnitsInStock INT NOT NULL,
  Processor VARCHAR(200),
  RAM VARCHAR(50),
  HDD VARCHAR(50),
  Screen VARCHAR(50),
  GraphicCard VARCHAR(300),
  OpticalDrive VARCHAR(100),
  Wireless VARCHAR(100),
  Sound VARCHAR(100),
  Gates VARCHAR(100),
  OS VARCHAR(100),
  BatteryLength INT NOT NULL,
  Weight DOUBLE NOT NULL,
  Quarantee INT NOT NULL,
  FrontPage BOOLEAN NOT NULL DEFAULT FALSE,
  FOREIGN KEY (ManufacturerID) REFERENCES Manufacturer (ManufacturerID),
  FOREIGN KEY (CategoryID) REFERENCES Category (CategoryID)
);

CREATE TABLE Comment (
  CommentID INT AUTO_INCREMENT PRIMARY KEY,
  ProductID INT NOT NULL,
  AddedDate DATETIME NOT NULL,
  AddedBy VARCHAR(256) NOT NULL,
  AddedByEmail VARCHAR(256) NOT NULL,
  AddedByIP VARCHAR(256) NOT NULL,
  Body VARCHAR(1000) NOT NULL,
  FOREIGN KEY (ProductID) REFERENCES Product (ProductID) ON DELETE CASCADE
);

CREATE TABLE ShoppingCart (
  CartID CHAR(36) NOT NULL,
  ProductID INT NOT NULL,
  Quantity INT NOT NULL,
  DateAdded DATETIME NOT NULL,
  PRIMARY KEY (CartID, ProductID),
  FOREIGN KEY (ProductID) REFERENCES Product (ProductID) ON DELETE CASCADE
);

CREATE TABLE Orders (
  OrderID INT AUTO_INCREMENT PRIMARY KEY,
  DateCreated DATETIME NOT NULL,
  DateShipped DATETIME,
  Verified BOOLEAN NOT NULL DEFAULT FALSE,
  Completed BOOLEAN NOT NULL DEFAULT FALSE,
  Canceled BOOLEAN NOT NULL DEFAULT FALSE,
  Comments VARCHAR(200),
  CustomerID INT NOT NULL,
  ContactName VARCHAR(50),
  ShipPingAddress VARCHAR(150),
  City VARCHAR(50),
  State VARCHAR(15),
  PostalCode VARCHAR(10),
  Country VARCHAR(20),
  Phone VARCHAR(30),
  CustomerEmail VARCHAR(50)
);

-- The product's name and price are copied into the order, so a product deleted later leaves
-- its orders as they were.
CREATE TABLE OrderDetail (
  OrderID INT NOT NULL,
  ProductID INT NOT NULL,
  ProductName VARCHAR(100) NOT NULL,
  Quantity INT NOT NULL,
  UnitCost DECIMAL(10,2) NOT NULL,
  PRIMARY KEY (OrderID, ProductID),
  FOREIGN KEY (OrderID) REFERENCES Orders (OrderID)
);

INSERT INTO Category (CategoryName, Description) VALUES
  ('Notebooks', 'Laptops for work and home, 14 to 17 inches.'),
  ('Netbooks', 'Small and light laptops for the road.'),
  ('Workstations', 'Mobile workstations for heavy work.');

INSERT INTO Manufacturer (ManufacturerName, Description) VALUES
  ('Acer', 'Affordable laptops for everyone.'),
  ('Dell', 'Business and home laptops.'),
  ('Lenovo', 'Sturdy laptops with good keyboards.');

INSERT INTO Product (ManufacturerID, CategoryID, ProductName, Description, Thumbnail, Image, UnitPrice,
  UnitsInStock, Processor, RAM, HDD, Screen, GraphicCard, OpticalDrive, Wireless, Sound, Gates, OS,
  BatteryLength, Weight, Quarantee, FrontPage) VALUES
  (1, 1, 'Acer Aspire 5', 'A fast everyday notebook with a bright screen and a long battery life.', 'aspire5_t.jpg', 'aspire5.jpg', 649.00,
   12, 'Intel Core i5', '8 GB', '512 GB SSD', '15.6 inch', 'Intel Iris Xe', 'none', 'Wi-Fi 6', 'stereo speakers', '2 USB, HDMI', 'Windows 11',
   8, 1.8, 24, TRUE),
  (2, 1, 'Dell Inspiron 15', 'A family notebook with a large keyboard and a quiet fan.', 'inspiron15_t.jpg', 'inspiron15.jpg', 729.50,
   7, 'Intel Core i7', '16 GB', '1 TB SSD', '15.6 inch', 'Intel Iris Xe', 'none', 'Wi-Fi 6', 'stereo speakers', '3 USB, HDMI', 'Windows 11',
   7, 1.9, 24, TRUE),
  (3, 1, 'Lenovo IdeaPad 3', 'A light notebook for school with a matte screen.', 'ideapad3_t.jpg', 'ideapad3.jpg', 499.99,
   20, 'AMD Ryzen 5', '8 GB', '256 GB SSD', '14 inch', 'AMD Radeon', 'none', 'Wi-Fi 5', 'stereo speakers', '2 USB, HDMI', 'Windows 11',
   9, 1.5, 12, FALSE),
  (1, 2, 'Acer Aspire One', 'A small netbook for travel with a long battery life.', 'aspireone_t.jpg', 'aspireone.jpg', 299.00,
   5, 'Intel Atom', '2 GB', '32 GB eMMC', '10.1 inch', 'Intel HD', 'none', 'Wi-Fi 4', 'mono speaker', '1 USB', 'Linux',
   10, 1.1, 12, TRUE),
  (3, 2, 'Lenovo IdeaPad Duet', 'A netbook with a detachable keyboard and a touch screen.', 'duet_t.jpg', 'duet.jpg', 349.00,
   9, 'MediaTek Helio', '4 GB', '128 GB eMMC', '10.1 inch', 'Mali', 'none', 'Wi-Fi 5', 'stereo speakers', '1 USB-C', 'ChromeOS',
   12, 0.9, 12, FALSE),
  (2, 3, 'Dell Precision 7680', 'A mobile workstation with a strong graphic card for design work.', 'precision_t.jpg', 'precision.jpg', 2899.00,
   3, 'Intel Core i9', '64 GB', '2 TB SSD', '16 inch', 'NVIDIA RTX 3500', 'none', 'Wi-Fi 6E', 'stereo speakers', '3 USB, HDMI, Thunderbolt', 'Windows 11 Pro',
   6, 2.6, 36, TRUE),
  (3, 3, 'Lenovo ThinkPad P16', 'A workstation notebook with a large screen and a fast graphic card.', 'p16_t.jpg', 'p16.jpg', 3199.00,
   2, 'Intel Core i9', '64 GB', '2 TB SSD', '16 inch', 'NVIDIA RTX 5000', 'DVD-RW', 'Wi-Fi 6E', 'stereo speakers', '4 USB, HDMI, Thunderbolt', 'Windows 11 Pro',
   5, 3.0, 36, FALSE);

INSERT INTO Comment (ProductID, AddedDate, AddedBy, AddedByEmail, AddedByIP, Body) VALUES
  (1, '2026-11-02 09:15:00', 'Anna', 'anna@example.com', '127.0.0.1', 'Good value for the money.'),
  (1, '2026-11-05 18:40:00', 'Ben', 'ben@example.com', '127.0.0.1', 'The battery lasts a whole day.'),
  (6, '2026-11-07 12:00:00', 'Chris', 'chris@example.com', '127.0.0.1', 'Heavy, but very fast.');

INSERT INTO Orders (DateCreated, DateShipped, Verified, Completed, Canceled, Comments, CustomerID, ContactName,
  ShipPingAddress, City, State, PostalCode, Country, Phone, CustomerEmail) VALUES
  ('2026-11-01 10:00:00', NULL, FALSE, FALSE, FALSE, 'Please call first', 1, 'Anna Smith',
   '1 Main Street', 'Springfield', 'IL', '62701', 'USA', '555-0101', 'anna@example.com'),
  ('2026-11-03 14:30:00', NULL, FALSE, FALSE, FALSE, '', 2, 'Ben Jones',
   '2 Oak Avenue', 'Portland', 'OR', '97201', 'USA', '555-0102', 'ben@example.com'),
  ('2026-11-10 09:45:00', NULL, TRUE, FALSE, FALSE, '', 3, 'Chris Brown',
   '3 Pine Road', 'Austin', 'TX', '73301', 'USA', '555-0103', 'chris@example.com'),
  ('2026-11-15 16:20:00', '2026-11-18 11:00:00', TRUE, TRUE, FALSE, 'Gift wrap', 1, 'Anna Smith',
   '1 Main Street', 'Springfield', 'IL', '62701', 'USA', '555-0101', 'anna@example.com'),
  ('2026-11-20 08:05:00', NULL, FALSE, FALSE, TRUE, 'Canceled by phone', 4, 'Dana White',
   '4 Elm Street', 'Denver', 'CO', '80201', 'USA', '555-0104', 'dana@example.com');

INSERT INTO OrderDetail (OrderID, ProductID, ProductName, Quantity, UnitCost) VALUES
  (1, 1, 'Acer Aspire 5', 1, 649.00),
  (1, 4, 'Acer Aspire One', 2, 299.00),
  (2, 3, 'Lenovo IdeaPad 3', 1, 499.99),
  (3, 6, 'Dell Precision 7680', 1, 2899.00),
  (3, 2, 'Dell Inspiron 15', 1, 729.50),
  (4, 5, 'Lenovo IdeaPad Duet', 3, 349.00),
  (5, 7, 'Lenovo ThinkPad P16', 1, 3199.00);
